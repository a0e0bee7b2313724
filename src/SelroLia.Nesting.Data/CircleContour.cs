/*
 * A circle contour held as a center and a radius. Size and bounds come straight from those two
 * values, and transformations move the center and multiply the radius by the transformation's
 * scale.
 */
using System;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	public class CircleContour : Contour
	{
		public Point Center { get; set; }

		public double Radius { get; set; }

		public CircleContour()
		{
			Center = new Point();
		}

		public CircleContour(Point c, double r)
		{
			Center = c;
			Radius = r;
		}

		public override bool IsRectangle()
		{
			return false;
		}
		public override Rect GetBoundingRectangle()
		{
			// The corners are the center minus and plus the radius on both axes: center (10,5)
			// with radius 3 gives (7,2)-(13,8).
			return new Rect(
					Center - new Point(Radius, Radius),
					Center + new Point(Radius, Radius)
				);
		}

		public override Size GetSize()
		{
			return new Size(2 * Radius, 2 * Radius);
		}

		public override int GetVerticesCount()
		{
			// A circle counts as one element with no vertices.
			return 0;
		}

		public override int GetElementsCount()
		{
			return 1;
		}

		protected override Contour doCopyAt(Transformation tr)
		{
			return new CircleContour(tr.Apply(Center), Radius * tr.GetScale());
		}

		protected override void doApply(Transformation tr)
		{
			Center = tr.Apply(Center);
			Radius *= tr.GetScale();
		}

		protected override Contour doClone()
		{
			return new CircleContour(Center, Radius);
		}

		/// <summary>
		/// Сравнивает две окружности между собой, не учитывая ничего кроме расположения центра и радиуса.
		/// </summary>
		internal static bool Compare(CircleContour c1, CircleContour c2, double tolerance)
		{
			// Circles with different orientation never match, whatever their geometry; otherwise
			// both the radius difference and the center distance must be strictly below tolerance.
			if (c1.Orientation != c2.Orientation)
				return false;

			return (Math.Abs(c1.Radius - c2.Radius) < tolerance) && (Math.Sqrt(Math.Pow(c1.Center.X - c2.Center.X, 2) + Math.Pow(c1.Center.Y - c2.Center.Y, 2)) < tolerance);
		}
	}
}
