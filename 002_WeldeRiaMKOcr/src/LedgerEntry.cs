/*
 * One ledger entry: named fields in the order in which they were first set, and the group that
 * the entry belongs to. ToString gives the line that the programs write.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;

namespace WeldeRia.MK.Ocr
{
    public class LedgerEntry
    {
        private readonly OrderedDictionary fields = new OrderedDictionary();

        public string GroupName { get; set; }

        /// <summary>
        /// Null for a name that was never set.
        /// </summary>
        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public override string ToString()
        {
            return string.Join("\t", new[] { GroupName }.Concat(fields.Cast<DictionaryEntry>().Select(o => o.Key + "=" + o.Value)));
        }
    }
}
