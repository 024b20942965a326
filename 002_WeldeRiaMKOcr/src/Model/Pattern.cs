/*
 * Pairs a word to look for with a score modifier; both are fixed once the object is constructed.
 */
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Word}")]
    public class Pattern
    {
        [DebuggerStepThrough]
        public Pattern(string word, int scoreModifier)
        {
            this.Word = word;
            this.ScoreModifier = scoreModifier;
        }

        public string Word { get; private set; }
        public int ScoreModifier { get; private set; }
    }
}
