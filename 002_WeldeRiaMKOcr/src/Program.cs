/*
 * Runs the command-line OCR tool: Main turns the raw arguments into an Arguments object, rejects
 * missing required values, configures an OcrApi and logs into it, recognizes the input file and
 * writes the resulting ledger entries to the output file. Each failure is turned into a process
 * exit code, and all of them except the PDF-split case are also shown in a message box.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace WeldeRia.MK.Ocr
{
    public static class Program
    {
        /// <summary>
        /// Wejście do programu
        /// </summary>
        /// <remarks>
        /// Typowe wywołanie
        /// 
        /// Ocr -n {NIP} -i {ścieżka do pliku wejściowego} -o {ścieżka do pliku wyjściowego} -p {hasło}
        /// </remarks>
        /// 
        /// <param name="args">Parametry programu</param>
        /// <returns>0 - OK, 1 - Błąd ogólny, 11 - Wadliwy plik, 13 - Brak parametru.</returns>
        [STAThread]
        public static int Main(string[] args)
        {
            var reader = new ArgumentsReader<Arguments>();
            Arguments arguments;
            try
            {
                // Read throws when a string flag such as -i is the last token and has no value
                // after it; that case lands in the catch below with exit code 1.
                arguments = reader.Read(args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return 1;
            }

            // Required values are checked in the order -i, -o, -n, -p; only the first missing one
            // is reported, always with exit code 13.
            if (string.IsNullOrEmpty(arguments.Input))
            {
                MessageBox.Show("Brak parametru -i", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            if (string.IsNullOrEmpty(arguments.Output))
            {
                MessageBox.Show("Brak parametru -o", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            if (string.IsNullOrEmpty(arguments.Nip))
            {
                MessageBox.Show("Brak parametru -n", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            if (string.IsNullOrEmpty(arguments.Password))
            {
                MessageBox.Show("Brak parametru -p", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            try
            {
                var api = new OcrApi();

                // Only "*" and "1" change the page handling; any other value leaves the OcrApi
                // default in place.
                if (!string.IsNullOrEmpty(arguments.PageHandling))
                {
                    switch (arguments.PageHandling)
                    {
                        case "*":
                            api.Options.PageHandling = PageHandling.OneDocumentPerPage;
                            break;
                        case "1":
                            api.Options.PageHandling = PageHandling.OneDocument;
                            break;
                    }
                }
                
                api.DataFolder = arguments.DataFolder;
                api.Options.Diagnostics = arguments.Diagnostic;

                api.Login(arguments.Password);
                // Uid comes from -uid and stays null when that flag is absent.
                var ledgerEntries = api.Recognize(arguments.Input, arguments.Nip, arguments.Uid);

                var result = new StringBuilder();
                foreach (LedgerEntry entry in ledgerEntries)
                {
                    // Each entry gets a new random GUID as its group name before it is formatted
                    // into its output line.
                    entry.GroupName = Guid.NewGuid().ToString();
                    result.AppendLine(entry.ToString());
                }

                // Encoding.UTF8 writes a byte-order mark, and any existing file at the output path
                // is overwritten.
                System.IO.File.WriteAllText(arguments.Output, result.ToString(), Encoding.UTF8);

                return 0;
            }
            catch (ExternalPdfSplitRequiredException)
            {
                // Exit code 11 is returned without showing any message.
                return 11;
            }
            catch (Exception ex)
            {
                //Sprawdizanie obsługi AVX
                if (Avx.HasAvxSupport() == false)
                {
                    // A processor without AVX support is reported with this fixed text instead of
                    // the exception's own message.
                    MessageBox.Show("Procesor którego używasz nie obsługuje poleceń AVX. W chwili obecnej nie możliwe jest korzystanie z modułu OCR.", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return 1;
                }

                // With -d or -diag, the full exception including its stack trace is shown;
                // otherwise only its message.
                if (arguments.Diagnostic)
                {
                    MessageBox.Show(ex.ToString(), "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(ex.Message, "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return 1;
            }
        }
    }
}
