using System;
using System.Linq;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public class ContourLine : ContourObject
    {

        /// <summary>
        /// Creates a new line with default range
        /// </summary>
        public ContourLine()
            : base()
        {
        }

        /// <summary>
        /// Creates a new line with specifed range
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public ContourLine(Point p1, Point p2)
            : base(p1, p2)
        {
        }

        /// <summary>
        /// Gets bounding rectangle of current object
        /// </summary>
        /// <returns>Bounding rectangle</returns>
        public override Rect GetBoundingRectangle()
        {
            // Min and max per axis keep the rectangle ordered whatever the line direction; Begin
            // (5,1), End (2,4) gives corners (2,1) and (5,4).
            Point p1 = new Point();
            Point p2 = new Point();
            p1.X = Math.Min(Begin.X, End.X);
            p2.X = Math.Max(Begin.X, End.X);
            p1.Y = Math.Min(Begin.Y, End.Y);
            p2.Y = Math.Max(Begin.Y, End.Y);
            return new Rect(p1, p2);
        }

        /// <summary>
        /// Returns new clone of current object
        /// </summary>
        /// <returns></returns>
        public override ContourObject Clone()
        {
            return new ContourLine(this.Begin, this.End);
        }

        /// <summary>
        /// Begin is matched to Begin and End to End, so a reversed segment does not compare equal.
        /// The test is strict: a distance equal to tolerance fails, and zero tolerance never
        /// matches.
        /// </summary>
        internal static bool Compare(ContourLine l1, ContourLine l2, double tolerance)
        {
            double m1 = Math.Sqrt(Math.Pow(l1.Begin.X - l2.Begin.X, 2) + Math.Pow(l1.Begin.Y - l2.Begin.Y, 2));
            double m2 = Math.Sqrt(Math.Pow(l1.End.X - l2.End.X, 2) + Math.Pow(l1.End.Y - l2.End.Y, 2));
            return m1 < tolerance && m2 < tolerance;
        }
    }
}
