/*
 * Holds one recognition result: overall text, a PDF text variant, per-page data and raw bytes,
 * with the bytes and the save flag kept out of data-contract serialization.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Text}")]
    public class OcrResult
    {
        /// <summary>
        /// Starts empty so pages can be added without a null check.
        /// </summary>
        public OcrResult()
        {
            Pages = new Collection<OcrPage>();
        }

        public string Text { get; set; }
        public string PdfText { get; set; }

        public ICollection<OcrPage> Pages { get; set; }

        [IgnoreDataMember]
        public byte[] BinaryData { get; set; }

        [IgnoreDataMember]
        public bool SaveAfterRecognition { get; set; }
    }
}
