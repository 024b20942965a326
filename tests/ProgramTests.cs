/*
 * Runs both programs' Main from start to finish on copies of test files in a temporary folder,
 * then checks exit codes and the ledger lines written to the output file. These tests check the
 * following exit codes: 13 with no input, 1 for a switch that lacks its value or for a missing
 * input file, 11 for several pages with no page mode, and 12 for a page without words when
 * external recognition is allowed. Each test gets a new folder from the field initializer, and
 * Dispose deletes it.
 */
using System;
using System.IO;
using System.Linq;
using WeldeRia.MK.Ocr.Model;
using Xunit;

namespace WeldeRia.MK.Ocr.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test copies its own data and Dispose
        /// removes only that copy.
        /// </summary>
        readonly string folder = Helpers.CopyData("invoice.png", "two-pages.pdf", "blank.png");

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static int App(params string[] args)
        {
            return Helpers.Run(WeldeRia.MK.Ocr.App.Program.Main, args);
        }

        static string[] Lines(string file)
        {
            // Blank lines are dropped, so a trailing newline is not counted as an entry.
            return File.ReadAllLines(file).Where(o => o.Length > 0).ToArray();
        }

        [Fact]
        public void EachProgramWithoutInputReturns13()
        {
            Assert.Equal(13, App("-n", "1111111111", "-o", "out.txt", "-p", "a;b"));
            // The second call runs the other program, WeldeRia.MK.Ocr.Program, with the same
            // arguments.
            Assert.Equal(13, Helpers.Run(WeldeRia.MK.Ocr.Program.Main, "-n", "1111111111", "-o", "out.txt", "-p", "a;b"));
        }

        [Fact]
        public void EachProgramWithASwitchLackingItsValueReturns1()
        {
            var input = Path.Combine(folder, "invoice.png");

            // "-f" is the last token and has no folder after it, which is what makes the parse
            // fail.
            Assert.Equal(1, App("-n", "1111111111", "-i", input, "-o", "out.txt", "-p", "a;b", "-f"));
            Assert.Equal(1, Helpers.Run(WeldeRia.MK.Ocr.Program.Main, "-n", "1111111111", "-i", input, "-o", "out.txt", "-p", "a;b", "-f"));
        }

        [Fact]
        public void InvoiceImageGivesItsLedgerFieldsInBothPrograms()
        {
            var input = Path.Combine(folder, "invoice.png");
            var appOutput = Path.Combine(folder, "app.txt");
            var ocrOutput = Path.Combine(folder, "ocr.txt");

            Assert.Equal(0, App("-n", "1111111111", "-i", input, "-o", appOutput, "-p", "a;b"));
            Assert.Equal(0, Helpers.Run(WeldeRia.MK.Ocr.Program.Main, "-n", "1111111111", "-i", input, "-o", ocrOutput, "-p", "a;b"));

            foreach (var output in new[] { appOutput, ocrOutput })
            {
                var fields = Lines(output).Single().Split('\t');
                // The first field is the group name, a GUID, which may be preceded by a byte order
                // mark at the start of the file.
                Assert.True(Guid.TryParse(fields[0].TrimStart('\uFEFF'), out _));
                // Field order matters here because an entry keeps its fields in the order they
                // were first set.
                Assert.Equal(new[] { "NUMER_DOK=FV/12/2024", "DATA_DOK=2024-03-15", "NIP=5260250274", "BRUTTO=1230.00", "KRAJ=Polska", "KSEF_TYP=BFK" }, fields.Skip(1));
            }
        }

        [Fact]
        public void SeveralPagesNeedAPageMode()
        {
            var input = Path.Combine(folder, "two-pages.pdf");
            var output = Path.Combine(folder, "out.txt");

            // Without "-ph" the two-page PDF stops with 11 before any output file is created.
            Assert.Equal(11, App("-n", "1111111111", "-i", input, "-o", output, "-p", "a;b"));
            Assert.False(File.Exists(output));

            Assert.Equal(0, App("-n", "1111111111", "-i", input, "-o", output, "-p", "a;b", "-ph", "1"));
            Assert.Single(Lines(output));

            Assert.Equal(0, App("-n", "1111111111", "-i", input, "-o", output, "-p", "a;b", "-ph", "*"));
            Assert.Equal(2, Lines(output).Length);
        }

        [Fact]
        public void EachPageIsSavedWithItsOwnUid()
        {
            var dataFolder = Path.Combine(folder, "data");
            var output = Path.Combine(folder, "out.txt");

            // "-f" names the folder where PDFs are saved, and "-uid" gives the UID to use.
            Assert.Equal(0, App("-n", "1111111111", "-i", Path.Combine(folder, "two-pages.pdf"), "-o", output, "-p", "a;b", "-ph", "*", "-f", dataFolder, "-uid", "X"));

            var lines = Lines(output);
            Assert.Contains("\tUID=X\t", lines[0]);
            // Only the first page takes the given UID, and the second page gets a different one.
            Assert.DoesNotContain("\tUID=X\t", lines[1]);
            var fileNames = lines.Select(o => o.Split('\t').Single(f => f.StartsWith("FILENAME=")).Substring(9)).ToArray();
            // Each FILENAME field names a file in the folder, and the folder holds no other files.
            Assert.Equal(fileNames.OrderBy(o => o), Directory.GetFiles(dataFolder).Select(Path.GetFileName).OrderBy(o => o));
            // Each saved file begins with the PDF header.
            Assert.All(fileNames, o => Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(dataFolder, o)).Substring(0, 4)));
        }

        [Fact]
        public void PageWithoutWordsNeedsExternalRecognitionOnlyWhenAllowed()
        {
            var input = Path.Combine(folder, "blank.png");
            var output = Path.Combine(folder, "out.txt");

            // "-e" allows external recognition, so a page with no words stops with exit code 12.
            Assert.Equal(12, App("-n", "1111111111", "-i", input, "-o", output, "-p", "a;b", "-e"));

            Assert.Equal(0, App("-n", "1111111111", "-i", input, "-o", output, "-p", "a;b"));
            // Without "-e" the blank page is still processed, and the expected NUMER_DOK equals
            // the input's base name.
            Assert.EndsWith("\tNUMER_DOK=blank\tKSEF_TYP=BFK", Lines(output).Single());
        }

        [Fact]
        public void DiagnosticsWriteTheResultBesideTheInput()
        {
            var input = Path.Combine(folder, "invoice.png");

            Assert.Equal(0, App("-n", "1111111111", "-i", input, "-o", Path.Combine(folder, "out.txt"), "-p", "a;b", "-d"));

            var json = File.ReadAllText(input + ".1.json");
            var result = json.ReadObject<OcrResult>();
            var words = result.Pages.Single().Paragraphs.SelectMany(o => o.Lines).SelectMany(o => o.Words).Select(o => o.Text);
            // Line texts joined by newlines equal all words joined by spaces, so grouping into
            // lines loses no word.
            Assert.Equal(result.Text.Replace('\n', ' '), string.Join(" ", words));
            Assert.StartsWith("Faktura VAT nr FV/12/2024", result.Text);
            // Serializing the read result again must reproduce the file exactly.
            Assert.Equal(json, result.WriteObject());
        }

        [Fact]
        public void MissingInputFileFails()
        {

            // A nonexistent input file ends with exit code 1, the same code as a bad switch.
            Assert.Equal(1, App("-n", "1111111111", "-i", Path.Combine(folder, "none.png"), "-o", Path.Combine(folder, "out.txt"), "-p", "a;b"));
        }
    }
}
