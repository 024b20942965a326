using System;
using WeldeRia.MK.Ocr.Model;
using Xunit;

namespace WeldeRia.MK.Ocr.Tests
{
    public class OcrParserTests
    {
        static LedgerEntry Parse(string text)
        {
            return new OcrParser().Parse(new OcrResult { Text = text, PdfText = "" }, "111-111-11-11");
        }

        /// <summary>
        /// BRUTTO of a page whose words lie at the given places, with no text to read by key.
        /// </summary>
        static string Amount(params (string Text, int X, int Y, int Width, int Height)[] words)
        {
            var line = new OcrLine();
            foreach (var word in words)
                line.Words.Add(new OcrWord { Text = word.Text, Location = new OcrRectangle(word.X, word.Y, word.Width, word.Height) });
            var paragraph = new OcrParagraph();
            paragraph.Lines.Add(line);
            var page = new OcrPage();
            page.Paragraphs.Add(paragraph);
            var ocrResult = new OcrResult { Text = "", PdfText = "" };
            ocrResult.Pages.Add(page);
            return (string)new OcrParser().Parse(ocrResult, "111-111-11-11")["BRUTTO"];
        }

        [Fact]
        public void SellersNipIsTheMostFrequentOtherThanTheOwners()
        {
            var entry = Parse("Nabywca NIP 111-111-11-11\nNIP: 1111111111\nNIP 111 11 11 111\n"
                + "Odbiorca NIP 123-456-78-90\nSprzedawca NIP 526-025-02-74\nNIP 5260250274");

            Assert.Equal("5260250274", entry["NIP"]);
        }

        [Fact]
        public void AmountIsTheValueNearestToItsKey()
        {
            // Below a short key, 20 away, under a wide value that starts left of the key.
            Assert.Equal("1230.00", Amount(("Razem", 200, 100, 40, 20), ("1230,00", 100, 140, 200, 20), ("30,00", 270, 100, 60, 20)));
            // Right of the key, 20 away; the value on its left is 41 away.
            Assert.Equal("1230.00", Amount(("Razem", 300, 100, 100, 20), ("100,00", 199, 102, 60, 20), ("1230,00", 420, 100, 80, 20)));
            // Right of the key, 30 away, in a tall font that starts above the key.
            Assert.Equal("1230.00", Amount(("Razem", 100, 110, 100, 20), ("1230,00", 230, 60, 200, 90), ("0,00", 100, 163, 80, 20)));
        }

        [Fact]
        public void KsefNumberGivesKsefRef()
        {
            var entry = Parse("Numer KSeF: 5260250274-20240315-0A1B2C3D4E5F-7A");

            Assert.Equal("5260250274-20240315-0A1B2C3D4E5F-7A", entry["KSEF_REF"]);
        }

        [Fact]
        public void InvoiceWithoutNumberStillGivesTheBestDateWithoutKeyAndTheAmount()
        {
            var year = DateTime.Now.Year;
            var entry = Parse("Faktura nr ORYGINAŁ\nSprzedaż 01.02.2020, termin 15.03." + year + "\nDo zapłaty: 1 230,00 zł");

            Assert.Null(entry["NUMER_DOK"]);
            Assert.Equal(year + "-03-15", entry["DATA_DOK"]);
            Assert.Equal("1230.00", entry["BRUTTO"]);
        }

        [Fact]
        public void CountryIsTheWholeNameEarliestInTheText()
        {
            Assert.Equal("Nigeria", Parse("Kraj: Nigeria")["KRAJ"]);
            Assert.Equal("Polska", Parse("Sprzedawca: Polska\nDostawa: Nigeria")["KRAJ"]);
        }
    }
}
