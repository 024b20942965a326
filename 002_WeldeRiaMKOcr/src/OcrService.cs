/*
 * Reads one input file into OcrResults. A PDF is read as it is and any other file is an image,
 * made into a PDF first, since every saved document is a PDF. A document of several pages needs
 * a page mode: one result from the first page, or one result for each page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IronOcr;
using IronPdf;
using WeldeRia.MK.Ocr.Model;

namespace WeldeRia.MK.Ocr
{
    public class OcrService
    {
        public OcrResult[] Recognize(string fileName, Options options)
        {
            PdfDocument document;
            try
            {
                // Only the extension decides the route: ".pdf" in any letter case is loaded as a
                // PDF, and every other file is converted as an image.
                document = string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase)
                    ? PdfDocument.FromFile(fileName)
                    : PdfDocument.FromImage(fileName);
            }
            catch (Exception ex)
            {
                // Any load failure, such as a missing file, surfaces as an OcrException that
                // carries the inner exception.
                throw new OcrException(ex.Message, ex);
            }

            // This check runs before any recognition, so a multi-page file in Ask mode costs no
            // OCR; a single page never needs a mode.
            if (document.PageCount > 1 && options.PageHandling == PageHandling.Ask)
                throw new ExternalPdfSplitRequiredException();

            var results = new List<OcrResult>();
            // Per-page mode recognizes every page and keeps a one-page PDF of each as its bytes.
            // Any other mode reads only page 0 but keeps the bytes of the whole document.
            if (options.PageHandling == PageHandling.OneDocumentPerPage)
            {
                for (int i = 0; i < document.PageCount; i++)
                    results.Add(Recognize(document, i, document.CopyPage(i).BinaryData, options));
            }
            else
            {
                results.Add(Recognize(document, 0, document.BinaryData, options));
            }

            if (options.Diagnostics)
            {
                // Output files are named after the input with a 1-based index, for example
                // a.png.1.json and a.png.2.json.
                for (int i = 0; i < results.Count; i++)
                    File.WriteAllText(fileName + "." + (i + 1) + ".json", results[i].WriteObject());
            }

            return results.ToArray();
        }

        private static OcrResult Recognize(PdfDocument document, int pageIndex, byte[] binaryData, Options options)
        {
            var read = new PageReader().Read(document, pageIndex);
            // A page with no words fails only when external recognition is allowed; otherwise
            // recognition continues with an empty page.
            if (options.AllowExternalRecognition && read.Words.Count == 0)
                throw new ExternalRecognitionRequiredException();

            var page = new OcrPage { Location = new OcrRectangle(read.Bounds) };
            // Words are grouped by block and paragraph together because paragraph numbers restart
            // in each block; lines are then grouped within each paragraph.
            foreach (var paragraph in read.Words.GroupBy(o => new { o.Block, o.Paragraph }))
            {
                var ocrParagraph = new OcrParagraph();
                foreach (var line in paragraph.GroupBy(o => o.Line))
                {
                    var words = line.Select(o => new OcrWord { Text = o.Text, Location = new OcrRectangle(o.Bounds) }).ToList();
                    ocrParagraph.Lines.Add(new OcrLine
                    {
                        Text = string.Join(" ", words.Select(o => o.Text)),
                        Location = new OcrRectangle(words.Select(o => o.Location)),
                        Words = words
                    });
                }
                page.Paragraphs.Add(ocrParagraph);
            }

            // Text joins every line's text with newlines across paragraphs, and PdfText holds the
            // page's own text layer separately.
            var result = new OcrResult
            {
                Text = string.Join("\n", page.Paragraphs.SelectMany(o => o.Lines).Select(o => o.Text)),
                PdfText = document.ExtractTextFromPage(pageIndex),
                BinaryData = binaryData,
                SaveAfterRecognition = true
            };
            result.Pages.Add(page);
            return result;
        }
    }
}
