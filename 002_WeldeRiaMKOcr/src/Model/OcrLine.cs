/*
 * One recognized line with its text, bounds and words. The constructor starts Words as an empty
 * collection, so words can be added without extra setup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Text}")]
    public class OcrLine : IHasText
    {
        public OcrLine()
        {
            Words = new Collection<OcrWord>();
        }

        public OcrRectangle Location { get; set; }
        public string Text { get; set; }
        public ICollection<OcrWord> Words { get; set; }
    }
}
