/*
 * Axis-aligned integer rectangle with X,Y at the top-left corner and Y growing downward, so a
 * smaller Y is higher up. It can be built from a System.Drawing.Rectangle, from explicit values,
 * or as the bounding box of several rectangles. Helpers compare its position with a page's midline
 * or another rectangle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace WeldeRia.MK.Ocr.Model
{
    [DebuggerDisplay("X:{X},Y:{Y} W:{Width},H:{Height} {Text}")]
    public class OcrRectangle : IHasCoordinates, IEquatable<OcrRectangle>
    {
        public OcrRectangle()
        {
        }
        public OcrRectangle(Rectangle location)
        {
            this.X = location.X;
            this.Y = location.Y;
            this.Width = location.Width;
            this.Height = location.Height;
        }
        /// <summary>
        /// Returns the instance itself, so changes made through Location change this rectangle.
        /// </summary>
        public OcrRectangle Location
        {
            get { return this; }
        }

        /// <summary>
        /// Shown by DebuggerDisplay; no constructor sets it, so it stays null until assigned.
        /// </summary>
        internal string Text { get; set; }

        /// <summary>
        /// Seeds a box from the first rectangle and grows it to cover every rectangle, e.g.
        /// (0,0,10,10) and (5,5,10,10) give (0,0,15,15); an empty sequence makes First() throw
        /// InvalidOperationException.
        /// </summary>
        public OcrRectangle(IEnumerable<OcrRectangle> rectangles)
        {
            if (rectangles == null) throw new ArgumentNullException("rectangles");
            this.X = rectangles.First().X;
            this.Y = rectangles.First().Y;
            this.Width = rectangles.First().Width;
            this.Height = rectangles.First().Height;
            foreach (var rectangle in rectangles)
            {
                if (this.X > rectangle.X)
                {
                    // Widen by the same amount X moves left so the right edge stays in place.
                    this.Width += this.X - rectangle.X;
                    this.X = rectangle.X;
                }
                if (this.X + this.Width < rectangle.X + rectangle.Width)
                {
                    this.Width += rectangle.X + rectangle.Width - (this.X + this.Width);
                }
                if (this.Y > rectangle.Y)
                {
                    this.Height += this.Y - rectangle.Y;
                    this.Y = rectangle.Y;
                }
                if (this.Y + this.Height < rectangle.Y + rectangle.Height)
                {
                    this.Height += rectangle.Y + rectangle.Height - (this.Y + this.Height);
                }
            }
        }

        public OcrRectangle(int x, int y, int width, int height) : this()
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public OcrPoint[] Corners
        {
            get
            {
                // Clockwise on screen: top-left, top-right, bottom-right, bottom-left.
                return new OcrPoint[] { new OcrPoint(this.X, this.Y), new OcrPoint(this.X + this.Width, this.Y), new OcrPoint(this.X + this.Width, this.Y + this.Height), new OcrPoint(this.X, this.Y + this.Height) };
            }
        }

        public OcrPoint Center
        {
            get
            {
                // Integer division truncates, so X 0 with Width 5 gives center X 2.
                return new OcrPoint { X = this.X + (this.Width / 2), Y = this.Y + (this.Height / 2) };
            }
        }

        /// <summary>
        /// The whole rectangle must end left of the page midline: with page width 1000, X 100 Width
        /// 300 qualifies but Width 450 does not, so a straddling rectangle is on neither side.
        /// </summary>
        internal bool IsOnLeftSide(OcrPage ocrPage)
        {
            return this.X < ocrPage.Location.Width / 2 && this.X + this.Width < ocrPage.Location.Width / 2;
        }

        internal bool IsOnRightSide(OcrPage ocrPage)
        {
            // X must already be past the midline, so a straddling rectangle is not on the right.
            return this.X > ocrPage.Location.Width / 2 && this.X + this.Width > ocrPage.Location.Width / 2;
        }

        /// <summary>
        /// Compares this top edge with the other's bottom edge, so Y 50 is above a rectangle at Y
        /// 40 Height 20.
        /// </summary>
        internal bool IsAbove(OcrRectangle ocrRectangle)
        {
            return this.Y < ocrRectangle.Y + ocrRectangle.Height;
        }

        /// <summary>
        /// Only the four geometry values count; Text is ignored.
        /// </summary>
        public bool Equals(OcrRectangle other)
        {
            if (other == null)
            {
                return false;
            }

            return this.X == other.X && this.Y == other.Y && this.Width == other.Width && this.Height == other.Height;
        }

        /// <summary>
        /// Edges may touch, so a rectangle contains itself.
        /// </summary>
        public bool ContainsInside(OcrRectangle other)
        {
            if (other == null)
            {
                return false;
            }

            var x1 = this.X;
            var y1 = this.Y;
            var x2 = this.X + this.Width;
            var y2 = this.Y + this.Height;

            var x3 = other.X;
            var y3 = other.Y;
            var x4 = other.X + other.Width;
            var y4 = other.Y + other.Height;

            return x1 <= x3 && y1 <= y3 && x2 >= x4 && y2 >= y4;
        }
    }
}
