/*
 * Pairs a found value with the number of times it was counted.
 */
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("{Key} {Count}")]
    public class Frequency<T>
    {
        public T Key { get; set; }
        public int Count { get; set; }
    }
}
