// Stand-in for the CAD host's API (not the real thing): 2D geometry of outlines and contour segments.
using System;
using System.Collections.Generic;
using System.Linq;
using P = SelroLia.Drawing.Point;

namespace SelroLia.Model.Model2D
{
	public enum ObjectGeometryType { Unknown, Line, Circle, CircleArc, Arc = CircleArc, Ellipse, EllipseArc, Polyline }

	/// <summary>x' = A x + B y + C, y' = D x + E y + F: uniform scale, rotation, optional mirror in X, shift.</summary>
	internal struct Affine
	{
		public double A, B, C, D, E, F;

		/// <summary>Mirror in X (when asked), then scale and turn (radians) about (cx, cy), then shift by (dx, dy).</summary>
		public static Affine Make(double scale, double angle, double cx, double cy, double dx, double dy, bool mirror = false)
		{
			double cos = scale * Math.Cos(angle), sin = scale * Math.Sin(angle), m = mirror ? -1 : 1;
			return new Affine
			{
				A = m * cos, B = -sin, C = cx + dx - cos * cx + sin * cy,
				D = m * sin, E = cos, F = cy + dy - sin * cx - cos * cy
			};
		}

		public void Apply(ref double x, ref double y)
		{
			double nx = A * x + B * y + C;
			y = D * x + E * y + F;
			x = nx;
		}

		public P Apply(P p)
		{
			double x = p.X, y = p.Y;
			Apply(ref x, ref y);
			return new P(x, y);
		}

		public double Scale => Math.Sqrt(Math.Abs(A * E - B * D));
		public double AngleDeg => Math.Atan2(D, E) * 180 / Math.PI;
	}

	internal class Bounds
	{
		double _l = double.MaxValue, _b = double.MaxValue, _r = double.MinValue, _t = double.MinValue;

		public void Add(double x, double y)
		{
			(_l, _r) = (Math.Min(_l, x), Math.Max(_r, x));
			(_b, _t) = (Math.Min(_b, y), Math.Max(_t, y));
		}

		public void Add(P p) => Add(p.X, p.Y);

		public Drawing.Rectangle ToRectangle() => _l > _r ? new Drawing.Rectangle() : new Drawing.Rectangle(_l, _b, _r, _t);
	}

	public abstract class ObjectGeometry
	{
		public abstract ObjectGeometryType Type { get; }
		internal abstract P Begin { get; }
		internal abstract P End { get; }
		/// <summary>Half the integral of (x dy - y dx) from Begin to End: summed over a closed chain it is the enclosed area.</summary>
		internal abstract double AreaTerm();
		internal abstract void AddBounds(Bounds b);
		internal abstract ObjectGeometry Transformed(Affine t);
		/// <summary>Defining points, as Outline.GetPoint gives them.</summary>
		internal abstract IList<P> KeyPoints();

		internal static double Chord(P a, P b) => 0.5 * (a.X * b.Y - b.X * a.Y);
	}

	public class LineGeometry : ObjectGeometry
	{
		public LineGeometry(double x1, double y1, double x2, double y2) => (X1, Y1, X2, Y2) = (x1, y1, x2, y2);

		public double X1 { get; }
		public double Y1 { get; }
		public double X2 { get; }
		public double Y2 { get; }
		public override ObjectGeometryType Type => ObjectGeometryType.Line;
		internal override P Begin => new P(X1, Y1);
		internal override P End => new P(X2, Y2);
		internal override double AreaTerm() => Chord(Begin, End);
		internal override void AddBounds(Bounds b) { b.Add(X1, Y1); b.Add(X2, Y2); }
		internal override ObjectGeometry Transformed(Affine t)
		{
			P a = t.Apply(Begin), e = t.Apply(End);
			return new LineGeometry(a.X, a.Y, e.X, e.Y);
		}
		internal override IList<P> KeyPoints() => new[] { Begin, End };
	}

	public class CircleGeometry : ObjectGeometry
	{
		public CircleGeometry(double centerX, double centerY, double radius) => (CenterX, CenterY, Radius) = (centerX, centerY, radius);

		public double CenterX { get; }
		public double CenterY { get; }
		public double Radius { get; }
		public override ObjectGeometryType Type => ObjectGeometryType.Circle;
		internal override P Begin => new P(CenterX + Radius, CenterY);
		internal override P End => Begin;
		internal override double AreaTerm() => Math.PI * Radius * Radius;
		internal override void AddBounds(Bounds b)
		{
			b.Add(CenterX - Radius, CenterY - Radius);
			b.Add(CenterX + Radius, CenterY + Radius);
		}
		internal override ObjectGeometry Transformed(Affine t)
		{
			P c = t.Apply(new P(CenterX, CenterY));
			return new CircleGeometry(c.X, c.Y, Radius * t.Scale);
		}
		internal override IList<P> KeyPoints() => new[] { new P(CenterX, CenterY) };
	}

	/// <summary>An arc through three points: start, a point on the arc, end.</summary>
	public class CircleArcGeometry : ObjectGeometry
	{
		readonly P _s, _m, _e;
		readonly double _cx, _cy, _r, _a0, _sweep;
		readonly bool _straight;

		public CircleArcGeometry(double startX, double startY, double midX, double midY, double endX, double endY)
		{
			(_s, _m, _e) = (new P(startX, startY), new P(midX, midY), new P(endX, endY));
			_straight = !ArcMath.Circle(_s, _m, _e, out _cx, out _cy, out _r);
			if (!_straight)
				ArcMath.Sweep(_s, _m, _e, _cx, _cy, out _a0, out _sweep);
		}

		public double StartX => _s.X;
		public double StartY => _s.Y;
		public double EndX => _e.X;
		public double EndY => _e.Y;
		public override ObjectGeometryType Type => ObjectGeometryType.CircleArc;
		internal override P Begin => _s;
		internal override P End => _e;

		public void GetThreePoints(ref double x1, ref double y1, ref double x2, ref double y2, ref double x3, ref double y3) =>
			(x1, y1, x2, y2, x3, y3) = (_s.X, _s.Y, _m.X, _m.Y, _e.X, _e.Y);

		internal override double AreaTerm() =>
			Chord(_s, _e) + (_straight ? 0 : 0.5 * _r * _r * (_sweep - Math.Sin(_sweep)));

		internal override void AddBounds(Bounds b)
		{
			foreach (var p in KeyPoints())
				b.Add(p);
			if (_straight)
				return;
			for (int k = -4; k <= 4; k++)
			{
				// Quadrant points (angles k*pi/2) inside the sweep widen the box.
				double off = (k * Math.PI / 2 - _a0) * Math.Sign(_sweep);
				off -= 2 * Math.PI * Math.Floor(off / (2 * Math.PI));
				if (off <= Math.Abs(_sweep))
					b.Add(_cx + _r * Math.Cos(k * Math.PI / 2), _cy + _r * Math.Sin(k * Math.PI / 2));
			}
		}

		internal override ObjectGeometry Transformed(Affine t)
		{
			P s = t.Apply(_s), m = t.Apply(_m), e = t.Apply(_e);
			return new CircleArcGeometry(s.X, s.Y, m.X, m.Y, e.X, e.Y);
		}

		internal override IList<P> KeyPoints() => new[] { _s, _m, _e };
	}

	/// <summary>Centre, end of one semi-diameter (X1, Y1) and end of its conjugate (X2, Y2).</summary>
	public class EllipseGeometry : ObjectGeometry
	{
		public EllipseGeometry(double centerX, double centerY, double x1, double y1, double x2, double y2) => (CenterX, CenterY, X1, Y1, X2, Y2) = (centerX, centerY, x1, y1, x2, y2);

		public double CenterX { get; }
		public double CenterY { get; }
		public double X1 { get; }
		public double Y1 { get; }
		public double X2 { get; }
		public double Y2 { get; }
		public override ObjectGeometryType Type => ObjectGeometryType.Ellipse;
		internal override P Begin => new P(X1, Y1);
		internal override P End => Begin;

		internal P At(double t) => new P(
			CenterX + (X1 - CenterX) * Math.Cos(t) + (X2 - CenterX) * Math.Sin(t),
			CenterY + (Y1 - CenterY) * Math.Cos(t) + (Y2 - CenterY) * Math.Sin(t));

		internal override double AreaTerm() => Math.PI * ((X1 - CenterX) * (Y2 - CenterY) - (Y1 - CenterY) * (X2 - CenterX));

		internal override void AddBounds(Bounds b)
		{
			double w = Math.Sqrt(Sq(X1 - CenterX) + Sq(X2 - CenterX)), h = Math.Sqrt(Sq(Y1 - CenterY) + Sq(Y2 - CenterY));
			b.Add(CenterX - w, CenterY - h);
			b.Add(CenterX + w, CenterY + h);
		}

		internal override ObjectGeometry Transformed(Affine t)
		{
			P c = t.Apply(new P(CenterX, CenterY)), a = t.Apply(new P(X1, Y1)), e = t.Apply(new P(X2, Y2));
			return new EllipseGeometry(c.X, c.Y, a.X, a.Y, e.X, e.Y);
		}

		internal override IList<P> KeyPoints() => new[] { new P(CenterX, CenterY), new P(X1, Y1), new P(X2, Y2) };

		static double Sq(double v) => v * v;
	}

	/// <summary>Part of an ellipse from a start to an end point, running with the parameter.</summary>
	public class EllipseArcGeometry : ObjectGeometry
	{
		readonly EllipseGeometry _e;
		readonly P _s, _t;

		public EllipseArcGeometry(double centerX, double centerY, double x1, double y1, double x2, double y2,
			double startX, double startY, double endX, double endY)
		{
			_e = new EllipseGeometry(centerX, centerY, x1, y1, x2, y2);
			_s = new P(startX, startY);
			_t = new P(endX, endY);
		}

		public double StartX => _s.X;
		public double StartY => _s.Y;
		public double EndX => _t.X;
		public double EndY => _t.Y;
		public override ObjectGeometryType Type => ObjectGeometryType.EllipseArc;
		internal override P Begin => _s;
		internal override P End => _t;

		IList<P> Samples()
		{
			double t0 = Param(_s), t1 = Param(_t);
			if (t1 <= t0)
				t1 += 2 * Math.PI;
			var pts = new List<P>();
			for (int i = 0; i <= 64; i++)
				pts.Add(i == 0 ? _s : i == 64 ? _t : _e.At(t0 + (t1 - t0) * i / 64));
			return pts;
		}

		double Param(P p)
		{
			double ax = _e.X1 - _e.CenterX, ay = _e.Y1 - _e.CenterY, bx = _e.X2 - _e.CenterX, by = _e.Y2 - _e.CenterY;
			double det = ax * by - ay * bx, px = p.X - _e.CenterX, py = p.Y - _e.CenterY;
			return Math.Atan2((ax * py - ay * px) / det, (by * px - bx * py) / det);
		}

		internal override double AreaTerm()
		{
			var pts = Samples();
			double sum = 0;
			for (int i = 1; i < pts.Count; i++)
				sum += Chord(pts[i - 1], pts[i]);
			return sum;
		}

		internal override void AddBounds(Bounds b)
		{
			foreach (var p in Samples())
				b.Add(p);
		}

		internal override ObjectGeometry Transformed(Affine t)
		{
			var e = (EllipseGeometry)_e.Transformed(t);
			P s = t.Apply(_s), f = t.Apply(_t);
			return new EllipseArcGeometry(e.CenterX, e.CenterY, e.X1, e.Y1, e.X2, e.Y2, s.X, s.Y, f.X, f.Y);
		}

		internal override IList<P> KeyPoints() => new[] { _s, _t };
	}

	public class PolylineGeometry : ObjectGeometry
	{
		readonly P[] _pts;

		public PolylineGeometry(double[] x, double[] y)
		{
			_pts = new P[Math.Min(x.Length, y.Length)];
			for (int i = 0; i < _pts.Length; i++)
				_pts[i] = new P(x[i], y[i]);
		}

		internal PolylineGeometry(IEnumerable<P> points) => _pts = points.ToArray();

		public int Count => _pts.Length;
		public double GetX(int index) => _pts[index].X;
		public double GetY(int index) => _pts[index].Y;
		public override ObjectGeometryType Type => ObjectGeometryType.Polyline;
		internal override P Begin => _pts[0];
		internal override P End => _pts[_pts.Length - 1];

		internal override double AreaTerm()
		{
			double sum = 0;
			for (int i = 1; i < _pts.Length; i++)
				sum += Chord(_pts[i - 1], _pts[i]);
			return sum;
		}

		internal override void AddBounds(Bounds b)
		{
			foreach (var p in _pts)
				b.Add(p);
		}

		internal override ObjectGeometry Transformed(Affine t) => new PolylineGeometry(_pts.Select(t.Apply));
		internal override IList<P> KeyPoints() => _pts.ToList();

		/// <summary>
		/// Replaces the polyline through (x[i], y[i]) by circular arcs that keep within accuracy of it. The result holds
		/// flat x,y pairs, three points per arc (start, middle of the arc, end); each arc starts where the previous ends.
		/// Straight runs become arcs bulging by a tiny amount (at most half the accuracy).
		/// </summary>
		public static double[] GetCircleArcApproximationByArray(double[] x, double[] y, double accuracy)
		{
			var pts = new List<P>();
			for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
				if (pts.Count == 0 || ArcMath.Dist(pts[pts.Count - 1], new P(x[i], y[i])) > 1e-12)
					pts.Add(new P(x[i], y[i]));

			var res = new List<double>();
			for (int i = 0; i < pts.Count - 1;)
			{
				// Greedy: the arc grows while every point it spans stays within accuracy.
				int end = i + 1;
				while (end + 1 < pts.Count && ArcMath.Fits(pts, i, end + 1, accuracy))
					end++;
				P mid = ArcMath.Middle(pts, i, end, accuracy);
				res.AddRange(new[] { pts[i].X, pts[i].Y, mid.X, mid.Y, pts[end].X, pts[end].Y });
				i = end;
			}
			return res.ToArray();
		}
	}

	internal static class ArcMath
	{
		public static double Dist(P a, P b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

		static double Cross(P a, P b, P c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

		/// <summary>Circle through three points; false when they are (nearly) on one line.</summary>
		public static bool Circle(P a, P b, P c, out double cx, out double cy, out double r)
		{
			double d = 2 * Cross(a, b, c), chord = Math.Max(Dist(a, c), Math.Max(Dist(a, b), Dist(b, c)));
			cx = cy = r = 0;
			if (Math.Abs(d) <= 1e-9 * chord * chord)
				return false;
			double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, c2 = c.X * c.X + c.Y * c.Y;
			cx = (a2 * (b.Y - c.Y) + b2 * (c.Y - a.Y) + c2 * (a.Y - b.Y)) / d;
			cy = (a2 * (c.X - b.X) + b2 * (a.X - c.X) + c2 * (b.X - a.X)) / d;
			r = Dist(a, new P(cx, cy));
			return true;
		}

		/// <summary>Start angle and signed sweep (positive counterclockwise) of the arc from s through m to e.</summary>
		public static void Sweep(P s, P m, P e, double cx, double cy, out double a0, out double sweep)
		{
			a0 = Math.Atan2(s.Y - cy, s.X - cx);
			sweep = Offset(a0, e, cx, cy, 1);
			if (Offset(a0, m, cx, cy, 1) > sweep)
				sweep -= 2 * Math.PI;
		}

		/// <summary>Angle from a0 to p in [0, 2pi), counted counterclockwise (dir 1) or clockwise (dir -1).</summary>
		static double Offset(double a0, P p, double cx, double cy, int dir)
		{
			double off = dir * (Math.Atan2(p.Y - cy, p.X - cx) - a0);
			return off - 2 * Math.PI * Math.Floor(off / (2 * Math.PI));
		}

		/// <summary>Whether points i..j lie within accuracy of one arc (or line) through i, their middle point and j.</summary>
		public static bool Fits(List<P> pts, int i, int j, double accuracy)
		{
			P s = pts[i], m = pts[(i + j) / 2], e = pts[j];
			if (!Circle(s, m, e, out double cx, out double cy, out double r))
			{
				double len = Dist(s, e), last = 0;
				if (len <= 1e-12)
					return false;
				for (int k = i + 1; k <= j; k++)
				{
					double along = ((pts[k].X - s.X) * (e.X - s.X) + (pts[k].Y - s.Y) * (e.Y - s.Y)) / len;
					if (along <= last || Math.Abs(Cross(s, e, pts[k])) / len > accuracy)
						return false;
					last = along;
				}
				return true;
			}
			int dir = Cross(s, m, e) > 0 ? 1 : -1;
			double a0 = Math.Atan2(s.Y - cy, s.X - cx), prev = 0;
			for (int k = i + 1; k <= j; k++)
			{
				double off = k == j ? Offset(a0, e, cx, cy, dir) : Offset(a0, pts[k], cx, cy, dir);
				double half = Dist(pts[k - 1], pts[k]) / 2;
				// Points must run along the arc, lie near the circle, and each chord must not stray from the arc.
				if (off <= prev || Math.Abs(Dist(pts[k], new P(cx, cy)) - r) > accuracy ||
					half >= r || r - Math.Sqrt(r * r - half * half) > accuracy)
					return false;
				prev = off;
			}
			return true;
		}

		/// <summary>Middle point of the arc fitted over points i..j.</summary>
		public static P Middle(List<P> pts, int i, int j, double accuracy)
		{
			P s = pts[i], m = pts[(i + j) / 2], e = pts[j];
			if (j > i + 1 && Circle(s, m, e, out double cx, out double cy, out double r))
			{
				Sweep(s, m, e, cx, cy, out double a0, out double sweep);
				return new P(cx + r * Math.Cos(a0 + sweep / 2), cy + r * Math.Sin(a0 + sweep / 2));
			}
			double len = Dist(s, e), bulge = 1e-3 * len;
			if (accuracy > 0)
				bulge = Math.Min(bulge, accuracy / 2);
			return new P((s.X + e.X) / 2 - bulge * (e.Y - s.Y) / len, (s.Y + e.Y) / 2 + bulge * (e.X - s.X) / len);
		}
	}
}
