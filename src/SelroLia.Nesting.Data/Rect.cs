using System;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Axis-aligned rectangle given by its left-bottom and right-top corners. The constructors copy
    /// the points they are given, so changing a corner in place never moves another object.
    /// </summary>
    [Serializable]
    public class Rect
    {
        public Rect()
        {
            LeftBottom = new Point();
            RightTop = new Point();
        }

        public Rect(Rect r)
            : this(r.LeftBottom, r.RightTop)
        {
        }

        public Rect(Point leftBottom, Point rightTop)
        {
            LeftBottom = new Point(leftBottom);
            RightTop = new Point(rightTop);
        }

        public Rect(Point leftBottom, double width, double height)
            : this(leftBottom, new Point(leftBottom.X + width, leftBottom.Y + height))
        {
        }

        public Rect(Point leftBottom, Size size)
            : this(leftBottom, size.Width, size.Height)
        {
        }

        /// <summary>
        /// A rectangle at the origin.
        /// </summary>
        public Rect(double width, double height)
            : this(new Point(), width, height)
        {
        }

        public Rect(double left, double bottom, double right, double top)
        {
            LeftBottom = new Point(left, bottom);
            RightTop = new Point(right, top);
        }

        public Point LeftBottom { get; set; }
        public Point RightTop { get; set; }

        public double Left => LeftBottom.X;
        public double Bottom => LeftBottom.Y;
        public double Right => RightTop.X;
        public double Top => RightTop.Y;
        public double Width => RightTop.X - LeftBottom.X;
        public double Height => RightTop.Y - LeftBottom.Y;
        public double Area => Width * Height;
        public Point Center => new Point((Left + Right) / 2, (Bottom + Top) / 2);

        /// <summary>
        /// True when the rectangle has no area to show.
        /// </summary>
        public bool IsDegenerate => !(Width > 0) || !(Height > 0);

        public Size GetSize()
        {
            return new Size(Width, Height);
        }

        public bool Contains(Point p)
        {
            return p.X >= Left && p.X <= Right && p.Y >= Bottom && p.Y <= Top;
        }

        public bool Contains(Rect r)
        {
            return Contains(r.LeftBottom) && Contains(r.RightTop);
        }

        /// <summary>
        /// With touching set, rectangles that only share an edge or a corner count as intersecting.
        /// </summary>
        public bool Intersect(Rect r, bool touching)
        {
            if (touching)
                return r.Left <= Right && r.Right >= Left && r.Bottom <= Top && r.Top >= Bottom;
            return r.Left < Right && r.Right > Left && r.Bottom < Top && r.Top > Bottom;
        }

        public void MergeWith(Rect r)
        {
            if (r == null)
                return;
            LeftBottom = new Point(Math.Min(Left, r.Left), Math.Min(Bottom, r.Bottom));
            RightTop = new Point(Math.Max(Right, r.Right), Math.Max(Top, r.Top));
        }

        /// <summary>
        /// A null argument gives a copy of the other one.
        /// </summary>
        public static Rect Merge(Rect a, Rect b)
        {
            if (a == null)
                return b == null ? null : new Rect(b);
            var res = new Rect(a);
            res.MergeWith(b);
            return res;
        }

        /// <summary>
        /// Each side moves out by the given share of the rectangle's width or height.
        /// </summary>
        public Rect GetInflatedRectPercents(double ratio)
        {
            double dx = Width * ratio;
            double dy = Height * ratio;
            return new Rect(Left - dx, Bottom - dy, Right + dx, Top + dy);
        }

        public void MoveBy(double dx, double dy)
        {
            LeftBottom = new Point(Left + dx, Bottom + dy);
            RightTop = new Point(Right + dx, Top + dy);
        }

        public void MoveBy(Point shift)
        {
            MoveBy(shift.X, shift.Y);
        }

        public static Rect MoveBy(Rect r, Point shift)
        {
            var res = new Rect(r);
            res.MoveBy(shift);
            return res;
        }

        public override string ToString()
        {
            return String.Format("[{0} {1}]", LeftBottom, RightTop);
        }
    }
}
