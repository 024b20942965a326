/*
 * The bounds of a recognized page and its paragraphs; the collection starts empty so callers can
 * add at once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WeldeRia.MK.Ocr.Model
{
    public class OcrPage
    {
        public OcrPage()
        {
            Paragraphs = new Collection<OcrParagraph>();
        }

        public OcrRectangle Location { get; set; }
        public ICollection<OcrParagraph> Paragraphs { get; set; }
    }
}
