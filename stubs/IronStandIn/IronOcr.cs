/*
 * Stand-in for the vendor's IronOcr package, which no registry here serves: only the members that
 * this project calls. A PDF page is rendered by Debian's pdftoppm at 300 dpi and read by
 * tesseract with its Polish data.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IronPdf;

namespace IronOcr
{
    public static class Installation
    {
        public static string LicenseKey { get; set; }

        /// <summary>
        /// Stands for the vendor's licence check, which always refuses here.
        /// </summary>
        public static bool IsLicensed
        {
            get { return false; }
        }
    }

    public class PageReader
    {
        public ReadPage Read(PdfDocument document, int pageIndex)
        {
            var tsv = Tool.InTempFolder(document.BinaryData, folder =>
            {
                Tool.Run("pdftoppm", string.Format("-f {0} -l {0} -r 300 -png -singlefile in.pdf page", pageIndex + 1), folder);
                return Tool.Run("tesseract", "page.png stdout -l pol tsv", folder);
            });

            // Columns: level, page, block, paragraph, line, word, left, top, width, height, confidence, text.
            var page = new ReadPage();
            foreach (var row in tsv.Split('\n').Skip(1).Select(o => o.TrimEnd('\r').Split('\t')).Where(o => o.Length == 12))
            {
                var bounds = new Rectangle(int.Parse(row[6]), int.Parse(row[7]), int.Parse(row[8]), int.Parse(row[9]));
                if (row[0] == "1")
                    page.Bounds = bounds;
                else if (row[0] == "5" && row[11].Trim().Length > 0)
                    page.Words.Add(new ReadWord { Block = int.Parse(row[2]), Paragraph = int.Parse(row[3]), Line = int.Parse(row[4]), Text = row[11].Trim(), Bounds = bounds });
            }
            return page;
        }
    }

    public class ReadPage
    {
        public ReadPage()
        {
            Words = new List<ReadWord>();
        }

        public Rectangle Bounds { get; set; }

        public IList<ReadWord> Words { get; private set; }
    }

    /// <summary>
    /// A word with its box; the paragraph is numbered within its block and the line within its paragraph.
    /// </summary>
    public class ReadWord
    {
        public int Block { get; set; }
        public int Paragraph { get; set; }
        public int Line { get; set; }
        public string Text { get; set; }
        public Rectangle Bounds { get; set; }
    }
}
