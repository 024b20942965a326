/*
 * Pairs a word with an integer score modifier; the one-argument constructor sets the modifier to
 * 0, and both values can be changed only inside this assembly.
 */
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Word}")]
    public class Qualifier
    {
        [DebuggerStepThrough]
        public Qualifier(string word)
        {
            this.Word = word;
            this.ScoreModifier = 0;
        }

        [DebuggerStepThrough]
        public Qualifier(string word, int scoreModifier)
        {
            this.Word = word;
            this.ScoreModifier = scoreModifier;
        }

        public string Word { get; internal set; }
        public int ScoreModifier { get; internal set; }
    }
}
