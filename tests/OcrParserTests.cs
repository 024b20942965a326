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

        [Fact]
        public void SellersNipIsTheMostFrequentOtherThanTheOwners()
        {
            var entry = Parse("Nabywca NIP 111-111-11-11\nNIP: 1111111111\nNIP 111 11 11 111\n"
                + "Odbiorca NIP 123-456-78-90\nSprzedawca NIP 526-025-02-74\nNIP 5260250274");

            Assert.Equal("5260250274", entry["NIP"]);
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
