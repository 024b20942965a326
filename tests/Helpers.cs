using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

// The programs show message boxes and run tesseract: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeldeRia.MK.Ocr.Tests
{
    internal static class Helpers
    {
        /// <summary>
        /// Runs a program's Main and closes each message box that it shows.
        /// </summary>
        public static int Run(Func<string[], int> main, params string[] args)
        {
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    if (Application.OpenForms.Count > 0)
                        Application.OpenForms[0].Close();
                };
                timer.Start();
                return main(args);
            }
        }

        /// <summary>
        /// A new temporary folder with copies of the named files from tests/data.
        /// </summary>
        public static string CopyData(params string[] names)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (var name in names)
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), Path.Combine(folder, name));
            return folder;
        }
    }
}
