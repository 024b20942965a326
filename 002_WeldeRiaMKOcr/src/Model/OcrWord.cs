/*
 * A piece of text together with the rectangle where it lies.
 */
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Text}")]
    public class OcrWord : IHasText
    {
        public OcrRectangle Location { get; set; }
        public string Text { get; set; }
    }
}
