// Stand-in for the CAD host's API (not the real thing): 2D drawing objects kept in memory. Outlines, segments and
// texts built on nodes follow those nodes, so only free geometry moves when such an object itself is transformed.
using System;
using System.Collections.Generic;
using System.Linq;
using P = SelroLia.Drawing.Point;

namespace SelroLia.Model.Model2D
{
	public abstract class Object2D : ModelObject
	{
		protected Object2D(Document document) : base(document) { Page = document?.ActivePage; Layer = document?.DefaultLayer; }

		public Page Page { get; set; }
		public Layer Layer { get; set; }
		public double PageScale => Page?.Scale?.Value ?? 1.0;

		public Drawing.Rectangle BoundRect
		{
			get
			{
				var b = new Bounds();
				AddBounds(b);
				return b.ToRectangle();
			}
		}

		public void Regenerate() { }
		public void Regenerate(bool full) { }
		public void Translate(double dx, double dy) => Apply(Affine.Make(1, 0, 0, 0, dx, dy));

		/// <summary>Scale and turn (radians) about (cx, cy), then shift by (dx, dy).</summary>
		public void Transform(double scale, double angle, double cx, double cy, double dx, double dy) =>
			Apply(Affine.Make(scale, angle, cx, cy, dx, dy));

		public int GetPointCount() => Points().Count;
		public int GetPointID(int index) => index;
		public P GetPoint(int id) => Points()[id];

		public override double? GetRealProperty(string name)
		{
			switch (name)
			{
				case "WIDTH": return BoundRect.Width;
				case "HEIGHT": return BoundRect.Height;
				default: return base.GetRealProperty(name);
			}
		}

		internal virtual IList<P> Points() => new P[0];
		internal virtual void AddBounds(Bounds b)
		{
			foreach (var p in Points())
				b.Add(p);
		}
		internal virtual void Apply(Affine t) { }
	}

	public abstract class Node : Object2D
	{
		internal double X, Y;

		protected Node(Document document, double x, double y) : base(document) => (X, Y) = (x, y);

		internal P Position => new P(X, Y);
		internal override IList<P> Points() => new[] { Position };
		internal override void Apply(Affine t) => t.Apply(ref X, ref Y);
	}

	public class FreeNode : Node
	{
		public FreeNode(Document document, double x, double y) : base(document, x, y) { }
	}

	public abstract class Shape : Object2D
	{
		protected Shape(Document document) : base(document) { }
	}

	public class SplineConstruction : Object2D
	{
		readonly List<P> _points = new List<P>();

		public SplineConstruction(Document document) : base(document) { }

		public bool IsPolyline { get; set; }

		public void AddPoint(P point, int type) => _points.Add(point);

		internal override IList<P> Points() => _points.ToList();
		internal override void Apply(Affine t)
		{
			for (int i = 0; i < _points.Count; i++)
				_points[i] = t.Apply(_points[i]);
		}
	}

	public enum OutlineStyle { Thin, Thick, Dashed, Waved, Pattern = Dashed, Wave = Waved }
	public enum OutlineWaveType { Standart, SelroLia }

	public class OutlineDashStyleItem
	{
		public double VisibleLength { get; set; }
		public double InvisibleLength { get; set; }
	}

	public abstract class Outline : Object2D
	{
		readonly Func<ObjectGeometry> _source;
		ObjectGeometry _own;
		List<OutlineDashStyleItem> _dashes = new List<OutlineDashStyleItem>();

		/// <summary>Geometry is either read from nodes each time (source) or held by the outline itself (own).</summary>
		internal Outline(Document document, Func<ObjectGeometry> source, ObjectGeometry own) : base(document) => (_source, _own) = (source, own);

		public ObjectGeometry Geometry => _own ?? _source?.Invoke();
		public ObjectGeometryType GeometryType => Geometry?.Type ?? ObjectGeometryType.Unknown;
		public OutlineStyle Style { get; set; }
		public OutlineWaveType WaveSetting { get; set; }
		public Parameter WaveHeight { get; set; } = 0.0;
		public Parameter WaveLength { get; set; } = 0.0;
		public Parameter WaveNumber { get; set; } = 0.0;
		public Parameter LineWidth { get; set; } = 0.0;
		public Parameter Color { get; set; }
		public string PatternName { get; set; }

		public List<OutlineDashStyleItem> GetDashStyle() => _dashes.ToList();
		public void SetDashStyle(List<OutlineDashStyleItem> items) => _dashes = items?.ToList() ?? new List<OutlineDashStyleItem>();

		internal override IList<P> Points() => Geometry?.KeyPoints() ?? new P[0];
		internal override void AddBounds(Bounds b) => Geometry?.AddBounds(b);
		internal override void Apply(Affine t)
		{
			if (_own != null)
				_own = _own.Transformed(t);
		}

		internal static ObjectGeometry Line(Node a, Node b) => new LineGeometry(a.X, a.Y, b.X, b.Y);
	}

	public class SegmentOutline : Outline
	{
		public SegmentOutline(Document document, Node start, Node end) : base(document, () => Line(start, end), null) { }
	}

	public class ConstructionOutline : Outline
	{
		public ConstructionOutline(Document document, Node start, Node end) : base(document, () => Line(start, end), null) { }

		public ConstructionOutline(Document document, SplineConstruction spline)
			: base(document, () => new PolylineGeometry(spline.Points()), null) { }
	}

	public class CircleOutline : Outline
	{
		public CircleOutline(Document document, Node center, double radius)
			: base(document, () => new CircleGeometry(center.X, center.Y, radius), null) { }
	}

	public class ThreePointArcOutline : Outline
	{
		public ThreePointArcOutline(Document document, Node start, Node middle, Node end)
			: base(document, () => new CircleArcGeometry(start.X, start.Y, middle.X, middle.Y, end.X, end.Y), null) { }
	}

	public class PolylineOutline : Outline
	{
		public PolylineOutline(Document document, PolylineGeometry geometry) : base(document, null, geometry) { }
	}

	public enum AreaFillStyle { NoFill, Solid, Hatch1 }

	public class Area : Object2D
	{
		readonly List<Contour> _contours = new List<Contour>();

		public Area(Document document) : base(document) { GroupType = ObjectType.Area; DisplayName = "Area " + (uint)ObjectId; }

		public string DisplayName { get; set; }
		public int ContourCount => _contours.Count;
		public AreaFillStyle FillStyle { get; set; }
		public Parameter HatchAngle1 { get; set; } = 45.0;
		public Parameter HatchAngle2 { get; set; } = 0.0;
		public Parameter HatchStep1 { get; set; } = 1.0;
		public Parameter HatchStep2 { get; set; } = 1.0;
		public Parameter Color { get; set; }
		public bool Outline { get; set; }
		public Parameter OutlineColor { get; set; } = 0.0;
		public Parameter OutlineWidth { get; set; } = 0.0;
		public string OutlinePatternName { get; set; }
		public Parameter OutlinePatternScale { get; set; } = 1.0;

		public Contour GetContour(int index) => _contours[index];

		public Contour AppendContour()
		{
			_contours.Add(new Contour());
			return _contours[_contours.Count - 1];
		}

		/// <summary>
		/// A copy in another (or the same) document with its own geometry: mirrored in X when inverted, then scaled,
		/// turned by angle (radians) and moved by (x, y).
		/// </summary>
		public Area MakeCopy(Document document, double scale, double angle, double x, double y, bool inverted)
		{
			var t = Affine.Make(scale, angle, 0, 0, x, y, inverted);
			var copy = new Area(document)
			{
				DisplayName = DisplayName, FillStyle = FillStyle, Outline = Outline, OutlinePatternName = OutlinePatternName,
				HatchAngle1 = HatchAngle1.Value, HatchAngle2 = HatchAngle2.Value, HatchStep1 = HatchStep1.Value,
				HatchStep2 = HatchStep2.Value, Color = Color == null ? null : new Parameter(Color.Value), OutlineColor = OutlineColor.Value,
				OutlineWidth = OutlineWidth.Value, OutlinePatternScale = OutlinePatternScale.Value
			};
			foreach (var contour in _contours)
			{
				var to = copy.AppendContour();
				foreach (var g in contour.Segments.Select(s => s.Geometry).Where(g => g != null))
					new ContourSegment(to, g.Transformed(t));
			}
			return copy;
		}

		public override double? GetRealProperty(string name)
		{
			if (name != "AREA")
				return base.GetRealProperty(name);
			// The largest contour is the outer one; the others are holes in it.
			var areas = _contours.Select(c => Math.Abs(c.Area())).ToList();
			return areas.Count == 0 ? 0 : 2 * areas.Max() - areas.Sum();
		}

		internal override void AddBounds(Bounds b)
		{
			foreach (var g in _contours.SelectMany(c => c.Segments).Select(s => s.Geometry).Where(g => g != null))
				g.AddBounds(b);
		}

		internal override void Apply(Affine t)
		{
			foreach (var s in _contours.SelectMany(c => c.Segments))
				s.Apply(t);
		}
	}

	public class Contour
	{
		internal readonly List<ContourSegment> Segments = new List<ContourSegment>();

		internal Contour() { }

		public int SegmentCount => Segments.Count;

		public ContourSegment GetSegment(int index) => index >= 0 && index < Segments.Count ? Segments[index] : null;

		public void Reverse() => Segments.Reverse();

		/// <summary>Signed area; each segment is taken in the direction that continues the chain, the gap is closed by a chord.</summary>
		internal double Area()
		{
			var geoms = Segments.Select(s => s.Geometry).Where(g => g != null).ToList();
			if (geoms.Count == 0)
				return 0;
			bool rev = false;
			if (geoms.Count > 1)
			{
				P b1 = geoms[1].Begin, e1 = geoms[1].End;
				rev = Near(geoms[0].Begin, b1, e1) < Near(geoms[0].End, b1, e1);
			}
			P start = rev ? geoms[0].End : geoms[0].Begin, cur = rev ? geoms[0].Begin : geoms[0].End;
			double sum = rev ? -geoms[0].AreaTerm() : geoms[0].AreaTerm();
			foreach (var g in geoms.Skip(1))
			{
				rev = ArcMath.Dist(cur, g.End) < ArcMath.Dist(cur, g.Begin);
				sum += rev ? -g.AreaTerm() : g.AreaTerm();
				cur = rev ? g.Begin : g.End;
			}
			return sum + ObjectGeometry.Chord(cur, start);
		}

		static double Near(P p, P a, P b) => Math.Min(ArcMath.Dist(p, a), ArcMath.Dist(p, b));
	}

	public class ContourSegment
	{
		ObjectGeometry _geometry;

		internal ContourSegment(Contour contour) => contour.Segments.Add(this);

		public ContourSegment(Contour contour, ObjectGeometry geometry) : this(contour) => _geometry = geometry;

		public virtual ObjectGeometry Geometry => _geometry;
		public ObjectGeometryType GeometryType => Geometry?.Type ?? ObjectGeometryType.Unknown;

		internal void Apply(Affine t)
		{
			if (_geometry != null)
				_geometry = _geometry.Transformed(t);
		}
	}

	/// <summary>A segment that takes its geometry from an outline.</summary>
	public class OutlineContourSegment : ContourSegment
	{
		public OutlineContourSegment(Contour contour) : base(contour) { }

		public Outline Outline { get; set; }
		public bool Direction { get; set; }
		public override ObjectGeometry Geometry => Outline?.Geometry;
	}

	/// <summary>A straight segment between two nodes.</summary>
	public class ConstructionContourSegment : ContourSegment
	{
		public ConstructionContourSegment(Contour contour) : base(contour) { }

		public Node StartNode { get; set; }
		public Node EndNode { get; set; }
		public override ObjectGeometry Geometry => StartNode != null && EndNode != null ? Outline.Line(StartNode, EndNode) : null;
	}

	public enum LeaderNoteDirection { Left, Up }

	/// <summary>Points: arrow, leader knee, far end of the shelf that carries the texts.</summary>
	public class LeaderNote : Object2D
	{
		Outline _arrowOutline;
		double _ax, _ay, _lx, _ly;

		public LeaderNote(Document document) : base(document) { }

		public LeaderNoteDirection Direction { get; set; }
		public string TextOnLeader { get; set; }
		public string TextUnderLeader { get; set; }
		public int ArrowType { get; set; }

		public void SetArrowOutlineLine(Outline outline, bool atStart, int index) => _arrowOutline = outline;

		public void SetArrowAbsolute(double x, double y) => (_arrowOutline, _ax, _ay) = (null, x, y);

		public void SetLeaderAbsolute(double x, double y) => (_lx, _ly) = (x, y);

		internal override IList<P> Points()
		{
			var arrow = _arrowOutline != null && _arrowOutline.GetPointCount() > 0 ? _arrowOutline.GetPoint(0) : new P(_ax, _ay);
			double shelf = Math.Max(TextOnLeader?.Length ?? 0, TextUnderLeader?.Length ?? 0) * FontStyle.CharWidth(Page);
			return new[] { arrow, new P(_lx, _ly), new P(Direction == LeaderNoteDirection.Left ? _lx - shelf : _lx + shelf, _ly) };
		}

		internal override void Apply(Affine t) { t.Apply(ref _ax, ref _ay); t.Apply(ref _lx, ref _ly); }
	}

	public class LinearDimension : Object2D
	{
		Outline _first, _second;
		Node _offset;

		public LinearDimension(Document document) : base(document) { }

		public void SetTwoOutlines(Outline first, bool firstEnd, Outline second, bool secondEnd, bool reserved) =>
			(_first, _second) = (first, second);

		public void SetOffsets(Node node1, double offset1, Node node2, double offset2, Node node3, double offset3) =>
			_offset = node1 ?? node2 ?? node3;

		internal override IList<P> Points() =>
			new[] { _first, _second }.Where(o => o != null && o.GetPointCount() > 0).Select(o => o.GetPoint(0))
				.Concat(_offset != null ? new[] { _offset.Position } : new P[0]).ToList();
	}
}
