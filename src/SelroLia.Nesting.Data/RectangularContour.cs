/*
 * Rectangle contour that stays anchored at the origin. Its size, bounds and counts come straight
 * from Width and Length, and a clone keeps the type. Any move goes through a FigureContour copy,
 * because applying a transformation in place throws.
 */
using System;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Rectangle at the origin, Width along X and Length along Y. A moved copy can no longer sit at
    /// the origin, so CopyAt gives a FigureContour.
    /// </summary>
    [Serializable]
    public class RectangularContour : Contour
    {
        public RectangularContour() { }

        public RectangularContour(double width, double length)
        {
            Width = width;
            Length = length;
        }

        public double Width { get; set; }
        public double Length { get; set; }

        public override bool IsRectangle()
        {
            return true;
        }

        public override Size GetSize()
        {
            return new Size(Width, Length);
        }

        public override Rect GetBoundingRectangle()
        {
            // Bounds run from (0, 0) to (Width, Length), so a 30 by 20 contour gives the box
            // [0,0]-[30,20].
            return new Rect(Width, Length);
        }

        public override int GetVerticesCount()
        {
            return 4;
        }

        public override int GetElementsCount()
        {
            // Vertices and elements are both four, so Profile.GetElementsCount adds 4 for each
            // such contour.
            return 4;
        }

        protected override Contour doClone()
        {
            return new RectangularContour(Width, Length);
        }

        protected override Contour doCopyAt(Transformation tr)
        {
            return new FigureContour(this).CopyAt(tr);
        }

        protected override void doApply(Transformation tr)
        {
            throw new NotSupportedException("A rectangular contour stays at the origin; use CopyAt.");
        }

        internal static bool Compare(RectangularContour r1, RectangularContour r2, double tolerance)
        {
            // Orientation must match exactly, and each side must differ by strictly less than
            // tolerance. So Width 10 against 10.004 passes with 0.01, but a tolerance of 0 never
            // matches.
            return r1.Orientation == r2.Orientation && Math.Abs(r1.Width - r2.Width) < tolerance && Math.Abs(r1.Length - r2.Length) < tolerance;
        }
    }
}
