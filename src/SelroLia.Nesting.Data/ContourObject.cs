using System;

namespace SelroLia.Nesting.Data
{
	/// <summary>
	/// Base edge of a contour. A plain instance is a straight segment whose bounding rectangle is
	/// empty.
	/// </summary>
	[Serializable]
	public class ContourObject
	{
		#region Свойства
		public Point Begin { get; set; }///Начало ребра граней детали
		public Point End { get; set; }///Конец ребра граней детали
		#endregion

		public ContourObject()
		{
			Begin = new Point();
			End = new Point();
		}

		public ContourObject(Point begin, Point end)
		{
			Begin = begin;
			End = end;
		}

		public virtual Rect GetBoundingRectangle()
		{
			return new Rect();
		}

		public virtual ContourObject Clone()
		{
			return new ContourObject(Begin, End);
		}

		#region Операции
		///Смена направления грани контура детали
		public void SwapDirection()
		{
			Point P = Begin;
			Begin = End;
			End = P;
			// Subclasses recompute values that depend on the direction after the ends have been
			// swapped.
			doSwapDirection();
		}
		///Поворот на некоторый угол грани контура детали
		public void Apply(Transformation tr)
		{
			Begin = tr.Apply(Begin);
			End = tr.Apply(End);
			// The ends move first so that subclasses transform the remaining geometry after them.
			doApply(tr);
		}
		#endregion

		protected virtual void doSwapDirection() { }

		protected virtual void doApply(Transformation tr) { }
	}
}
