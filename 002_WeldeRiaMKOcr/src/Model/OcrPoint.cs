/*
 * An integer point that can measure its Euclidean distance to another point.
 */
using System;
using System.Diagnostics;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("X:{X},Y:{Y}")]
    public class OcrPoint
    {
        public OcrPoint()
        {
        }

        public OcrPoint(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public double Distance(OcrPoint other)
        {
            // For example, (0,0) to (3,4) gives 5. A null other throws.
            return Math.Sqrt(Math.Pow(this.X - other.X, 2) + Math.Pow(this.Y - other.Y, 2));
        }
    }
}
