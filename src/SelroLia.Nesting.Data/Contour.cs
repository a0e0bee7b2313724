/*
 * Abstract base for contour shapes. The public Clone and CopyAt let the subclass build the copy
 * and then set Orientation on it, so subclasses need not carry it themselves.
 */
using System;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	[XmlInclude(typeof(FigureContour))]
	[XmlInclude(typeof(CircleContour))]
	[XmlInclude(typeof(RectangularContour))]
	public abstract class Contour
	{
		[Serializable]
		public enum OrientationType { Counterclockwise, Clockwise };
		public OrientationType Orientation { get; set; }

		public abstract bool IsRectangle();

		public abstract Size GetSize();
		public abstract Rect GetBoundingRectangle();

		public abstract int GetVerticesCount();
		public abstract int GetElementsCount();
		
		protected abstract Contour doClone();
		protected abstract Contour doCopyAt(Transformation tr);
		protected abstract void doApply(Transformation tr);

		public Contour CopyAt(Transformation tr)
		{
			Contour copy = doCopyAt(tr);
			copy.Orientation = Orientation;
			return copy;
		}

		public void Apply(Transformation tr)
		{
			// A null transformation leaves the contour unchanged.
			if (tr != null)
				doApply(tr);
		}

		public Contour Clone()
		{
			Contour clone = doClone();
			clone.Orientation = Orientation;
			return clone;
		}

		public virtual Contour FixContourForAnyShape()
		{
			// By default no change is made beyond returning a copy.
			return Clone();
		}

		protected Contour()
		{
		}
	}
}
