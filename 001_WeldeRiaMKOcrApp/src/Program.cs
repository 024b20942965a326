/*
 * Runs the tool once. It parses argv into Arguments, requires input, output, tax ID and password,
 * then configures and logs into OcrApi, recognizes ledger entries and writes one line per entry to
 * the output file. The returned Int32 is the process exit code: 0 on success, 13 for a missing
 * required switch, 11 or 12 when recognition signals external PDF splitting or external
 * recognition, and 1 for any other failure. Problems are shown to the user in message boxes rather
 * than on the console.
 */
namespace WeldeRia.MK.Ocr.App
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public static class Program
    {
        [STAThread]
        public static Int32 Main(String[] args)
        {
            ArgumentsReader<Arguments> reader = new ArgumentsReader<Arguments>();
            Arguments arguments;
            try
            {
                arguments = reader.Read(args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return 1;
            }

            // The checks stop at the first missing switch, so only one message appears even when
            // several are absent, and all of them share exit code 13.
            if (String.IsNullOrEmpty(arguments.Input))
            {
                MessageBox.Show("Brak parametru -i", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            if (String.IsNullOrEmpty(arguments.Output))
            {
                MessageBox.Show("Brak parametru -o", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            if (String.IsNullOrEmpty(arguments.Nip))
            {
                MessageBox.Show("Brak parametru -n", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            if (String.IsNullOrEmpty(arguments.Password))
            {
                MessageBox.Show("Brak parametru -p", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return 13;
            }

            try
            {
                OcrApi api = new OcrApi();

                // Only "*" and "1" change the page mode; any other value leaves whatever
                // OcrApi.Options already holds.
                if (!String.IsNullOrEmpty(arguments.PageHandling))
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

                // DataFolder is null when -f is absent and is passed on unchanged.
                api.DataFolder = arguments.DataFolder;

                api.Options.AllowExternalRecognition = arguments.AllowExternalRecognition;
                api.Options.Diagnostics = arguments.Diagnostic;
                // Login comes after all options are set and before Recognize is called.
                api.Login(arguments.Password);

                // Uid is null when -uid is not given.
                var ledgerEntries = api.Recognize(arguments.Input, arguments.Nip, arguments.Uid);

                var sb = new StringBuilder();
                foreach (var ledgerEntry in ledgerEntries)
                {
                    // Each entry gets a new GUID as GroupName before it is rendered, so no two
                    // lines written in one run share a group name.
                    ledgerEntry.GroupName = Guid.NewGuid().ToString();
                    sb.AppendLine(ledgerEntry.ToString());
                }

                // The file is written only after every entry is formatted, so a failure earlier in
                // the try block leaves no file from this run.
                File.WriteAllText(arguments.Output, sb.ToString(), Encoding.UTF8);

                return 0;
            }
            catch (ExternalPdfSplitRequiredException)
            {
                // Exit code 11 tells the caller the PDF must be split externally, and no output is
                // written.
                return 11;
            }
            catch (ExternalRecognitionRequiredException)
            {
                // Exit code 12 tells the caller recognition must happen externally.
                return 12;
            }
            catch (Exception ex)
            {
                // The AVX check runs only after a general failure, and on a CPU without AVX its
                // message replaces the exception text, still with exit code 1.
                if (!Avx.HasAvxSupport())
                {
                    MessageBox.Show("Procesor którego używasz nie obsługuje poleceń AVX. W chwili obecnej nie możliwe jest korzystanie z modułu OCR.", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return 1;
                }
                // -d shows the full exception including its stack trace; otherwise only the
                // message is shown.
                if (arguments.Diagnostic)
                {
                    MessageBox.Show(ex.ToString(), "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(ex.Message, "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return 1;
            }
        }
    }
}
