/*
 * Holds one found word with its location, the method that found it, and a score that starts equal
 * to the score modifier. Two findings are equal when their word and method match, so location and
 * score play no part in equality. NormalizeDate gives a copy with every whitespace character
 * removed.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Word} {Method} {Score}")]
    public class Finding : IEquatable<Finding>
    {
        [DebuggerStepThrough]
        public Finding(string word, FindMethod method) : this(word, null, method, 0)
        {
        }

        [DebuggerStepThrough]
        public Finding(string word, FindMethod method, int scoreModifier) : this(word, null, method, scoreModifier)
        {
        }

        [DebuggerStepThrough]
        public Finding(string word, OcrRectangle location, FindMethod method, int scoreModifier)
        {
            this.Word = word;
            this.Location = location;
            this.Method = method;
            this.ScoreModifier = scoreModifier;
            // Score starts equal to ScoreModifier, and callers may change it later through the
            // public setter.
            this.Score = scoreModifier;
        }

        public string Word { get; private set; }
        public OcrRectangle Location { get; private set; }
        public FindMethod Method { get; private set; }
        public int ScoreModifier { get; private set; }
        public int Score { get; set; }

        public Finding NormalizeDate()
        {
            // For example, "15. 03. 2024" becomes "15.03.2024". Score is copied explicitly because
            // the constructor would otherwise reset it to ScoreModifier.
            return new Finding(Regex.Replace(this.Word, "\\s", ""), this.Location, this.Method, this.ScoreModifier) { Score = this.Score };
        }

        public bool Equals(Finding other)
        {
            return other != null && this.Word == other.Word && this.Method == other.Method;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Finding);
        }

        public override int GetHashCode()
        {
            // A null Word hashes like an empty string, and this agrees with Equals, where two null
            // Words compare equal.
            return (this.Word ?? string.Empty).GetHashCode() ^ this.Method.GetHashCode();
        }
    }
}
