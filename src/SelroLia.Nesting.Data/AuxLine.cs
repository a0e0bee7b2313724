/*
 * Auxiliary line objects that can be copied, moved by a transformation and bounded by a rectangle.
 * The abstract base fixes the public calls and the segment subclass supplies the geometry. CopyAt
 * clones first and then transforms the clone, so the original stays where it is.
 */
using System;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	[XmlInclude(typeof(SegmentAuxLine))]
	public abstract class AuxLine
	{
		public AuxLineStyle Style;
		public uint TfId = 0;
		public string LayerName;

		protected abstract void doApply(Transformation tr);
		protected abstract Rect doGetRect();
		protected abstract AuxLine doClone();

		protected AuxLine(AuxLineStyle style, uint tfId, string layerName)
		{
			Style = style;
			TfId = tfId;
			LayerName = layerName;
		}

		protected AuxLine() { }

		public void Apply(Transformation tr)
		{
			// A null transformation is skipped, so Apply(null) and CopyAt(null) leave the geometry
			// unchanged.
			if (tr != null)
				doApply(tr);
		}

		public Rect GetRect()
		{
			return doGetRect();
		}

		public AuxLine Clone()
		{
			return doClone();
		}

		public AuxLine CopyAt(Transformation tr)
		{
			AuxLine line = Clone();
			line.Apply(tr);
			return line;
		}
	}
	
	[Serializable]
	public class SegmentAuxLine : AuxLine
	{
		public Point Begin = null;
		public Point End = null;

		public SegmentAuxLine(Point begin, Point end, AuxLineStyle style, uint tfId, string layerName)
			: base(style, tfId, layerName)
		{
			Begin = begin;
			End = end;
		}

		public SegmentAuxLine() { }

		protected override AuxLine doClone()
		{
			// The clone receives the same Begin and End Point objects rather than new ones.
			return new SegmentAuxLine(Begin, End, Style, TfId, LayerName);
		}

		protected override void doApply(Transformation tr)
		{
			Begin = tr.Apply(Begin);
			End = tr.Apply(End);
		}

		protected override Rect doGetRect()
		{
			Point begin = new Point();
			Point end = new Point();

			// Taking min and max per axis makes the rectangle independent of direction: Begin
			// (5,1) and End (2,4) give (2,1)-(5,4).
			begin.X = Math.Min(Begin.X, End.X);
			end.X = Math.Max(Begin.X, End.X);
			begin.Y = Math.Min(Begin.Y, End.Y);
			end.Y = Math.Max(Begin.Y, End.Y);
			return new Rect(begin, end);
		}
	}
}
