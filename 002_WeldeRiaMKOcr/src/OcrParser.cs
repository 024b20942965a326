/*
 * Reads the ledger fields of one OcrResult with the finders of Extensions. A field that the
 * document does not show is left out. Of several findings the one with the highest Score wins,
 * the first on a tie. The nip passed in is the buyer's, the owner of the ledger.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using WeldeRia.MK.Ocr.Model;

namespace WeldeRia.MK.Ocr
{
    public class OcrParser
    {
        static readonly string[] numberKeys = { "Faktura VAT nr", "Faktura nr", "Nr faktury", "Numer faktury", "Rachunek nr" };
        static readonly string[] dateKeys = { "Data wystawienia", "Data wyst." };
        static readonly string[] datePatterns = { "(\\d{2}[./-]\\d{2}[./-]\\d{4})", "(\\d{4}[./-]\\d{2}[./-]\\d{2})" };
        // One pattern, so that a NIP of digits only, which both groupings fit, is counted once.
        static readonly string[] nipPatterns = { "\\b\\d{3}[- ]?(?:\\d{3}[- ]?\\d{2}[- ]?\\d{2}|\\d{2}[- ]?\\d{2}[- ]?\\d{3})\\b" };
        static readonly string[] amountKeys = { "Do zapłaty", "Razem do zapłaty", "Razem" };
        static readonly string[] ksefPatterns = { "\\d{10}-\\d{8}-[0-9A-F]{12}-[0-9A-F]{2}" };

        public LedgerEntry Parse(OcrResult ocrResult, string nip)
        {
            var entry = new LedgerEntry();

            var number = Best(ocrResult.FindValueByKey(numberKeys, new[] { "([\\w/-]+)" }).Where(o => o.Word.IsAtLeastOneDigit()));
            if (number != null)
                entry["NUMER_DOK"] = number.Word;

            var date = Best(ocrResult.FindDateByKey(dateKeys, datePatterns).Where(o => Extensions.TryParseDate(o.Word).HasValue))
                ?? Best(ocrResult.FindDates(datePatterns).Where(o => Extensions.TryParseDate(o.Word).HasValue));
            if (date != null)
                entry["DATA_DOK"] = Extensions.TryParseDate(date.Word).Value.ToString("yyyy-MM-dd");

            // The same NIP written with and without separators counts as one.
            var seller = ocrResult.FindValuesFrequency(nipPatterns)
                .GroupBy(o => Digits(o.Key))
                .Where(o => o.Key != Digits(nip))
                .OrderByDescending(o => o.Sum(f => f.Count))
                .FirstOrDefault();
            if (seller != null)
                entry["NIP"] = seller.Key;

            var amount = Best(ocrResult.FindValueByKey(amountKeys, new[] { "(\\d[\\d ]*[,.]\\d{2})" }));
            if (amount != null)
                entry["BRUTTO"] = amount.Word.Replace(" ", "").Replace(',', '.');

            var ksef = Best(ocrResult.FindValues(ksefPatterns));
            if (ksef != null)
                entry["KSEF_REF"] = ksef.Word;

            var country = new CountriesRepository().GetCountries()
                .Select(o => new { Name = o, Match = Regex.Match(ocrResult.Text, "(?<!\\w)" + Regex.Escape(o) + "(?!\\w)", RegexOptions.IgnoreCase) })
                .Where(o => o.Match.Success)
                .OrderBy(o => o.Match.Index)
                .FirstOrDefault();
            if (country != null)
                entry["KRAJ"] = country.Name;

            return entry;
        }

        private static Finding Best(IEnumerable<Finding> findings)
        {
            return findings.OrderByDescending(o => o.Score).FirstOrDefault();
        }

        private static string Digits(string value)
        {
            return Regex.Replace(value, "\\D", "");
        }
    }
}
