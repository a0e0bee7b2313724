using System;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	public class ContourArc : ContourObject
	{
		public Point Center { get; set; }
		public double Radius { get; set; }

		/// <summary>
		/// Положительное значение для плоскости означает CCW, т.е. против часовой стрелки (Counter-ClockWise).
		/// </summary>
		public double Angle { get; set; }
		/// <summary>
		/// Такая параметризация дуги обусловлена тем, что в встречающихся на практике ситуациях бывает сложно
		/// да и нельзя определить ни угол вращения, ни направление.
		/// Истина - при CCW направлении вращения, т.е. против часовой стрелки, и ложь иначе
		/// </summary>
		public bool Ccw { get; set; }

		public ContourArc()
		{
			Center = new Point();
		}

		/// <summary>
		/// Angle is the signed sweep: positive when counter-clockwise, and shifted by -2PI when
		/// clockwise.
		/// </summary>
		public ContourArc(Point begin, Point end, Point c, double r, bool ccw)
			:base(begin,end)
		{
			Center = c;
			Radius = r;
			Ccw = ccw;
			Angle = Point.AngleBetween(Begin - Center, End - Center);
			if (!Ccw)
				Angle -= 2 * Math.PI;
		}

		/// <summary>
		/// Конструктор по трем точкам, две из которых служат начальной и конечной
		/// </summary>
		public ContourArc(Point begin, Point midpoint, Point end)
		: base(begin, end)
		{
			// This holds 1/(4 times the signed triangle area), so collinear points give an
			// infinite denominator and a degenerate arc.
			double denominator = 0.5/
				(((end.Y - midpoint.Y)*(begin.X))
				 +
				 ((midpoint.Y - begin.Y)*(end.X))
				 +
				 ((begin.Y - end.Y)*(midpoint.X))
				);

			// Uses R = abc / (4 x area), with a, b and c the triangle's side lengths.
			Radius = Math.Abs(Math.Sqrt((begin - midpoint).GetSquare()
								*(end - midpoint).GetSquare()
								*(begin - end).GetSquare())
							*denominator
						);

			double Cx = (end.Y*(begin.GetSquare() - midpoint.GetSquare()))
						+
						(midpoint.Y*(end.GetSquare() - begin.GetSquare()))
						+
						(begin.Y*(midpoint.GetSquare() - end.GetSquare()));
			double Cy = (end.X*(midpoint.GetSquare() - begin.GetSquare()))
						+
						(midpoint.X*(begin.GetSquare() - end.GetSquare()))
						+
						(begin.X*(end.GetSquare() - midpoint.GetSquare()));

			// The centre is the circumcentre, the intersection of the perpendicular bisectors.
			Center = denominator*new Point(Cx, Cy);

			double firstAngle = Point.AngleBetween(
				Begin - Center,
				End - Center);

			// If going from Begin through the midpoint to End gives the same total angle as going
			// directly from Begin to End, the midpoint lies on the CCW sweep; otherwise the arc
			// runs clockwise.
			double secondAngle = Point.AngleBetween(
				Begin - Center,
				midpoint - Center) +
								 Point.AngleBetween(
									 midpoint - Center,
									 End - Center
									 );
			Angle = firstAngle;
			if (Math.Abs(secondAngle - firstAngle) > 0.0001)
			{
				Ccw = false;
				Angle -= 2*Math.PI;
			}
			else
				Ccw = true;
		}

		/// <summary>
		/// Нахождение граничного прямоугольника для данной дуги
		/// </summary>
		/// <returns></returns>
		public override Rect GetBoundingRectangle()
		{
			Rect rect = new Rect();
			// Each extreme point of the circle counts only if it lies within the swept sector;
			// otherwise that side of the rectangle comes from the arc's end points.
			if (IsInSector(new Point(Center.X - Radius, Center.Y)))
				rect.LeftBottom.X = Center.X - Radius;
			else
				rect.LeftBottom.X = Math.Min(Begin.X, End.X);

			if (IsInSector(new Point(Center.X + Radius, Center.Y)))
				rect.RightTop.X = Center.X + Radius;
			else
				rect.RightTop.X = Math.Max(Begin.X, End.X);

			if (IsInSector(new Point(Center.X, Center.Y + Radius)))
				rect.RightTop.Y = Center.Y + Radius;
			else
				rect.RightTop.Y = Math.Max(Begin.Y, End.Y);

			if (IsInSector(new Point(Center.X, Center.Y - Radius)))
				rect.LeftBottom.Y = Center.Y - Radius;
			else
				rect.LeftBottom.Y = Math.Min(Begin.Y, End.Y);

			return rect;
		}

		/// <summary>
		/// Called after Begin and End have been swapped; Ccw is toggled, so the new sweep is
		/// measured from the swapped ends.
		/// </summary>
		protected override void doSwapDirection()
		{
			Ccw = !Ccw;
			Angle = Point.AngleBetween(
				Begin - Center,
				End - Center);
			if (!Ccw)
				Angle -= 2*Math.PI;
		}

		/// <summary>
		/// The base class has already moved Begin and End; a mirroring transformation flips Ccw,
		/// which is what doSwapDirection does.
		/// </summary>
		protected override void doApply(Transformation tr)
		{
			Center = tr.Apply(Center);
			Radius *= tr.GetScale();
			if (tr.IsImproper())
				doSwapDirection();
		}

		public double BeginPhase()
		{
			return (Begin - Center).Phase();
		}

		public double BeginPhaseDeg()
		{
			return (Begin - Center).PhaseDeg();
		}

		public override ContourObject Clone()
		{
			return new ContourArc(Begin, End, Center, Radius, Ccw);
		}

		#region Internal stuff
		/// <summary>
		/// The point lies inside the sector when the two part-angles add up to the sweep, within
		/// 1e-4 radians.
		/// </summary>
		private bool IsInSector(Point p)
		{
			Point A = Begin - Center;
			Point B = End - Center;
			Point P = p - Center;
			double firstAngle = Point.AngleBetween(A, P);
			double secondAngle = Point.AngleBetween(P, B);
			if (!Ccw)
			{
				firstAngle -= 2*Math.PI;
				secondAngle -= 2*Math.PI;
			}
			return Math.Abs(firstAngle + secondAngle - Angle) <= 0.0001;
		}
		#endregion

		/// <summary>
		/// Compares the arcs position by position, so the same arc with reversed direction is not
		/// equal.
		/// </summary>
		internal static bool Compare(ContourArc c1, ContourArc c2, double tolerance)
		{
			if (c1.Ccw != c2.Ccw)
				return false;
			double distBegin = Math.Sqrt(Math.Pow(c1.Begin.X - c2.Begin.X, 2) + Math.Pow(c1.Begin.Y - c2.Begin.Y, 2));
			double distEnd = Math.Sqrt(Math.Pow(c1.End.X - c2.End.X, 2) + Math.Pow(c1.End.Y - c2.End.Y, 2));
			double distCenter = Math.Sqrt(Math.Pow(c1.Center.X - c2.Center.X, 2) + Math.Pow(c1.Center.Y - c2.Center.Y, 2));
			return distBegin < tolerance && distEnd < tolerance && distCenter < tolerance && Math.Abs(c1.Radius - c2.Radius) < tolerance;
                
		}

		public Tuple<ContourArc, ContourArc> GetSubdivision()
		{
			// Определение метаточки внутри дуги
			Point mid = GetMidPoint();
			// The halves keep the centre, radius and direction of the whole arc.
			ContourArc arc0 = new ContourArc(Begin, mid, Center, Radius, Ccw);
			ContourArc arc1 = new ContourArc(mid, End, Center, Radius, Ccw);
			return new Tuple<ContourArc, ContourArc>(arc0, arc1);
		}

		public Point GetMidPoint()
		{
			// Rotates Begin by half the signed sweep, which gives the true midpoint for clockwise
			// arcs too.
			return Point.Rotate(Begin - Center, Angle*0.5) + Center;
		}
	}
}
