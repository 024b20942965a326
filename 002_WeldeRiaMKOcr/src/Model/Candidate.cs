/*
 * A candidate word with its distance, location and score modifier; the debugger shows the word and
 * the distance.
 */
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Word} {Distance}")]
    public class Candidate : IHasCoordinates
    {
        public double Distance { get; set; }
        public string Word { get; set; }
        public OcrRectangle Location { get; set; }
        public int ScoreModifier { get; set; }
    }
}
