/*
 * Turns one input file into ledger entries. A shared static service recognizes the file into
 * results using Options, and a shared parser maps each result to an entry for the given nip. Empty
 * NUMER_DOK and KSEF_TYP values are then filled in. When a result asks to be saved and DataFolder
 * is set, the entry also gets a UID and FILENAME, and its binary data is written to that folder.
 * Login activates both component licences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using IronOcr;
using IronPdf;
using WeldeRia.MK.Ocr.Model;

namespace WeldeRia.MK.Ocr
{
    public class OcrApi
    {
     
        //ctor
        public OcrApi()
        {
            Options = new Options();
        }

        public Options Options { get; private set; }

        public string DataFolder { get; set; }

        public bool Login(string password)
        {
            // Needs exactly two keys separated by a semicolon, the first for IronOcr and the
            // second for IronPdf. "a;b" sets both, while "a" or "a;b;c" returns false and sets no
            // licence.
            string[] keys = password.Split(';');
            if (keys.Length != 2)
                return false;
            IronOcr.Installation.LicenseKey = keys[0];
            IronPdf.License.LicenseKey = keys[1];
            // True only when both libraries report themselves licensed.
            return IronOcr.Installation.IsLicensed && IronPdf.License.IsLicensed;
        }

        #region G E N E R A T E   L E D G E R   E N T R I E S

        /// <summary>
        /// Generate all ledger entries from a given file.
        /// </summary>
        public LedgerEntry[] Recognize(string fileName, string nip, string uid)
        {
            List<LedgerEntry> entries = new List<LedgerEntry>();

            OcrResult[] ocrResults = ocrService.Recognize(fileName, Options);

            foreach (var o in ocrResults)
            {
                var entry = ocrParser.Parse(o, nip);
                //NOTE this is hack to provide unique ID for for there are no such field generated from file's name
                if( string.IsNullOrEmpty( entry["NUMER_DOK"] as string))
                    entry["NUMER_DOK"] =  Path.GetFileNameWithoutExtension(fileName);
                //NOTE for unsupported cases (no SPRAWDZANE value in FA )
                if (string.IsNullOrEmpty(entry["KSEF_REF"] as string)
                    && string.IsNullOrEmpty(entry["KSEF_TYP"] as string))
                    entry["KSEF_TYP"] = "BFK";

                // A UID is assigned only to results that will be saved. A passed uid goes to the
                // first such result, and each later one gets Uid.NewUid().
                if (o.SaveAfterRecognition && !string.IsNullOrEmpty(DataFolder))
                {
                    if (string.IsNullOrEmpty(uid))
                        entry["UID"] = Uid.NewUid();
                    else
                    {
                        entry["UID"] = uid;
                        uid = Uid.NewUid();
                    }
                }

                entries.Add(entry);


                if (o.SaveAfterRecognition && !string.IsNullOrEmpty(DataFolder))
                {
                    // For example, NUMER_DOK "FV/12/2016", UID "X" and input "skan.tif" give
                    // "FV/12/2016-X-skan", which the replacements below turn into
                    // "FV_12_2016-X-skan".
                    string newPdfFileName = string.Format("{0}-{1}-{2}", entry["NUMER_DOK"], entry["UID"], Path.GetFileNameWithoutExtension(fileName));
                    //Version 2016.09.01, hack , remove disallowed characters
                    newPdfFileName =  newPdfFileName .Replace("\\", "_").Replace("/", "_").Replace("*", "_").Replace("?", "_")
                        .Replace("<", "_").Replace(">", "_").Replace(":", "_").Replace('~','_').Replace('"','_').Replace('|','_').Replace('=','_').Replace('.','_')
                        .Replace("ą","a").Replace("ę","e").Replace("ó","o").Replace("ł","l").Replace("ć","c").Replace("ń","n")
                        .Replace("ź","z").Replace("ś","s").Replace("ż","z").Replace("Ą","A").Replace("Ę","E").Replace("Ó","O").Replace("Ł","L").Replace("Ć","C").Replace("Ń","N").Replace("Ź","Z").Replace("Ś","S").Replace("Ż","Z");
                    // Dots are replaced above, so the extension is added only now.
                    newPdfFileName = newPdfFileName + ".pdf";
                    //Zapisanie nazwy pliku w tabeli KSIEGA
                    entry["FILENAME"] = newPdfFileName;
                    string newPdfFilePath = null;
                    try
                    {
                        // Invalid path characters make Path.Combine throw ArgumentException, which
                        // is rethrown as a plain Exception naming both parts.
                        newPdfFilePath = Path.Combine(DataFolder, newPdfFileName);
                    }
                    catch (ArgumentException)
                    {
                        throw new Exception("Nie mogę zbudować ścieżki " + DataFolder + " " + newPdfFileName);
                    }

                    if (!string.IsNullOrEmpty(newPdfFilePath))
                    {
                        var fileInfo = new FileInfo(newPdfFilePath);
                        // Creates the data folder if it is missing. WriteAllBytes then overwrites
                        // any file of the same name.
                        fileInfo.Directory.Create();
                        File.WriteAllBytes(fileInfo.FullName, o.BinaryData);
                    }
                }
            }

            return entries.ToArray();
        }

        #endregion G E N E R A T E   L E D G E R   E N T R I E S

        /// <summary>
        /// These objects are shared by every OcrApi instance.
        /// </summary>
        static OcrParser ocrParser = new OcrParser();
        static OcrService ocrService = new OcrService();

        
    }
}
