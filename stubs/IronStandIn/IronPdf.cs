/*
 * Stand-in for the vendor's IronPdf package, which no registry here serves: only the members that
 * this project calls. The work is handed to Debian's poppler-utils (pdfinfo, pdftotext,
 * pdfseparate, pdftoppm) and img2pdf, in a temporary folder that is removed afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace IronPdf
{
    public static class License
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

    public class PdfDocument
    {
        private PdfDocument(byte[] binaryData)
        {
            BinaryData = binaryData;
            var info = Tool.InTempFolder(binaryData, folder => Tool.Run("pdfinfo", "in.pdf", folder));
            PageCount = int.Parse(Regex.Match(info, "^Pages:\\s*(\\d+)", RegexOptions.Multiline).Groups[1].Value);
        }

        public byte[] BinaryData { get; private set; }

        public int PageCount { get; private set; }

        public static PdfDocument FromFile(string fileName)
        {
            return new PdfDocument(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// A TIFF, PNG, JPEG or BMP file; each frame of a TIFF becomes a page.
        /// </summary>
        public static PdfDocument FromImage(string imageFile)
        {
            var image = File.ReadAllBytes(imageFile);
            return new PdfDocument(Tool.InTempFolder(null, folder =>
            {
                File.WriteAllBytes(Path.Combine(folder, "image"), image);
                Tool.Run("img2pdf", "image -o out.pdf", folder);
                return File.ReadAllBytes(Path.Combine(folder, "out.pdf"));
            }));
        }

        /// <summary>
        /// The page's own text layer, "" where it has none.
        /// </summary>
        public string ExtractTextFromPage(int pageIndex)
        {
            return Tool.InTempFolder(BinaryData, folder => Tool.Run("pdftotext", string.Format("-f {0} -l {0} in.pdf -", pageIndex + 1), folder)).Trim('\f');
        }

        public PdfDocument CopyPage(int pageIndex)
        {
            return new PdfDocument(Tool.InTempFolder(BinaryData, folder =>
            {
                Tool.Run("pdfseparate", string.Format("-f {0} -l {0} in.pdf out.pdf", pageIndex + 1), folder);
                return File.ReadAllBytes(Path.Combine(folder, "out.pdf"));
            }));
        }
    }

    internal static class Tool
    {
        /// <summary>
        /// Runs the work in a new temporary folder, with the PDF's bytes there as in.pdf.
        /// </summary>
        public static T InTempFolder<T>(byte[] pdf, Func<string, T> work)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                if (pdf != null)
                    File.WriteAllBytes(Path.Combine(folder, "in.pdf"), pdf);
                return work(folder);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Returns what the tool prints; a failure throws with the tool's own message.
        /// </summary>
        public static string Run(string tool, string arguments, string folder)
        {
            var startInfo = new ProcessStartInfo(tool, arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using (var process = Process.Start(startInfo))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new IOException(tool + ": " + error.Result.Trim());
                return output;
            }
        }
    }
}
