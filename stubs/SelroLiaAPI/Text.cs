// Stand-in for the CAD host's API (not the real thing): line and paragraph texts and their font styles.
using System;
using System.Collections.Generic;
using System.Linq;
using P = SelroLia.Drawing.Point;

namespace SelroLia.Model.Model2D
{
	/// <summary>An object's style holds FromPage (99999) where the value comes from the page's style.</summary>
	public class FontStyle
	{
		internal const double FromPage = 99999;

		public Parameter Size { get; set; } = FromPage;
		public Parameter Tilt { get; set; } = FromPage;
		public Parameter Interval { get; set; } = FromPage;
		public Parameter Spacing { get; set; } = FromPage;
		public Parameter Extension { get; set; } = FromPage;
		public Parameter LineWidth { get; set; } = FromPage;
		public string FontName { get; set; }
		public string FontNameVariable { get; set; }
		public bool ClearBackground { get; set; }
		public bool Fill { get; set; }
		public bool DefaultTracing { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }

		internal static FontStyle PageDefault() =>
			new FontStyle { Size = 3.5, Tilt = 0.0, Interval = 1.0, Spacing = 0.0, Extension = 1.0, LineWidth = 0.0, FontName = "Arial" };

		internal void CopyFrom(FontStyle f)
		{
			Size = f.Size.Value;
			Tilt = f.Tilt.Value;
			Interval = f.Interval.Value;
			Spacing = f.Spacing.Value;
			Extension = f.Extension.Value;
			LineWidth = f.LineWidth.Value;
			FontName = f.FontName;
			FontNameVariable = f.FontNameVariable;
			ClearBackground = f.ClearBackground;
			Fill = f.Fill;
			DefaultTracing = f.DefaultTracing;
			Bold = f.Bold;
			Italic = f.Italic;
		}

		internal double Height(Page page) => Size.Value != FromPage ? Size.Value : page?.FontStyle.Size.Value ?? 3.5;

		/// <summary>Rough width of one character of the page's font.</summary>
		internal static double CharWidth(Page page) => 0.7 * (page?.FontStyle.Size.Value ?? 3.5);
	}

	public abstract class Text : Object2D
	{
		protected Text(Document document) : base(document) { }

		public string TextValue { get; set; } = "";
		public Parameter Color { get; set; }
		public FontStyle FontStyle { get; } = new FontStyle();
	}

	public enum TextHorizontalAlignment { Left, Center, Right, Left2, Right2 }
	public enum TextVerticalAlignment { Top, Center, Bottom, BaseLine, BasisLine }

	/// <summary>One line of text at a node, or at X, Y when it has no node; Angle in degrees.</summary>
	public class LineText : Text
	{
		public LineText(Document document) : base(document) { }

		public Node Node { get; set; }
		public Parameter X { get; set; } = 0.0;
		public Parameter Y { get; set; } = 0.0;
		public Parameter Angle { get; set; } = 0.0;
		public double AbsX => Node?.X ?? X.Value;
		public double AbsY => Node?.Y ?? Y.Value;
		public TextHorizontalAlignment HorizontalAlignment { get; set; }
		public TextVerticalAlignment VerticalAlignment { get; set; }
		public bool Symmetric { get; set; }

		internal override IList<P> Points() => new[] { new P(AbsX, AbsY) };

		/// <summary>The box from the anchor along the text direction: length x character width by font height.</summary>
		internal override void AddBounds(Bounds b)
		{
			double w = (TextValue?.Length ?? 0) * 0.7 * FontStyle.Height(Page), h = FontStyle.Height(Page);
			double a = Angle.Value * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
			foreach (var c in new[] { new P(0, 0), new P(w, 0), new P(w, h), new P(0, h) })
				b.Add(AbsX + c.X * cos - c.Y * sin, AbsY + c.X * sin + c.Y * cos);
		}

		internal override void Apply(Affine t)
		{
			if (Node != null)
				return;
			double x = X.Value, y = Y.Value;
			t.Apply(ref x, ref y);
			X = x;
			Y = y;
			Angle = Angle.Value + t.AngleDeg;
		}
	}

	public enum PositionProperties { First }

	public class CharFormat
	{
		public double FontSize { get; set; } = 3.5;
		public int Color { get; set; }
		public string FontName { get; set; } = "Arial";
		public bool isItalic { get; set; }
		public bool isBold { get; set; }
	}

	public struct ParaFormat
	{
		public enum Just { Left, Center, Right, Boith }

		public Just HorJustification { get; set; }
	}

	/// <summary>Text that flows into rectangles; edits go between BeginEdit and EndEdit.</summary>
	public class ParagraphText : Text
	{
		readonly List<TextRectangle> _rectangles = new List<TextRectangle>();
		int _cursor;

		public ParagraphText(Document document) : base(document) { }

		public enum EmptyRectangleActionType { AlwaysAsk, Leave, DeleteRectOnly, DeleteRectWithPage }
		public enum WidthActionType { AlwaysAsk, Ignore, EnlargeRight, EnlargeLeft }
		public enum HeightActionType { AlwaysAsk, Ignore, EnlargeDown, EnlargeUp, CreateOnNewPage, CreateOnNextPage, CreateOnCurrentPage }

		public EmptyRectangleActionType EmptyRectangleAction { get; set; }
		public WidthActionType WidthAction { get; set; }
		public HeightActionType HeightAction { get; set; }
		public CharFormat DefaultCharacterFormat { get; set; } = new CharFormat();
		public ParaFormat DefaultParagraphFormat { get; set; }
		public ParaFormat ParagraphFormat { get; set; }

		public void BeginEdit() { }
		public void EndEdit() { }
		public TextRectangle GetRectangle(int index) => _rectangles[index];
		public void AddRectangle(TextRectangle rectangle) => _rectangles.Add(rectangle);
		public void SetCursor(PositionProperties position) => _cursor = 0;

		public void InsertText(string text)
		{
			_cursor = Math.Min(_cursor, TextValue.Length);
			TextValue = TextValue.Insert(_cursor, text ?? "");
			_cursor += (text ?? "").Length;
		}

		internal override IList<P> Points() =>
			_rectangles.SelectMany(r => new[] { new P(r.LeftPoint.X, r.LeftPoint.Y), new P(r.RightPoint.X, r.RightPoint.Y) }).ToList();

		internal override void Apply(Affine t)
		{
			foreach (var r in _rectangles)
			{
				var l = t.Apply(new P(r.LeftPoint.X, r.LeftPoint.Y));
				var e = t.Apply(new P(r.RightPoint.X, r.RightPoint.Y));
				r.LeftPoint = new TextRectangle.Point(l.X, l.Y);
				r.RightPoint = new TextRectangle.Point(e.X, e.Y);
				r.Angle += t.AngleDeg;
			}
		}

		/// <summary>A rectangle given by its left-top and right-bottom corners, turned by Angle degrees.</summary>
		public class TextRectangle
		{
			public TextRectangle(Point leftPoint, Point rightPoint, Page page, double angle) => (LeftPoint, RightPoint, Page, Angle) = (leftPoint, rightPoint, page, angle);

			public enum VerticalAlignment { Up, Middle, Bottom, Baseline }

			public Point LeftPoint { get; set; }
			public Point RightPoint { get; set; }
			public Page Page { get; }
			public double Angle { get; set; }
			public VerticalAlignment VAlignment { get; set; }

			public class Point
			{
				public Point(double x, double y) => (X, Y) = (x, y);

				public double X { get; set; }
				public double Y { get; set; }
			}
		}
	}
}
