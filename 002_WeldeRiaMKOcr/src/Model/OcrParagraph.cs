/*
 * A paragraph of recognized lines; the collection starts empty rather than null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WeldeRia.MK.Ocr.Model
{
    public class OcrParagraph
    {
        public OcrParagraph()
        {
            Lines = new Collection<OcrLine>();
        }

        public ICollection<OcrLine> Lines { get; set; }
    }
}
