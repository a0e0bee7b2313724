/*
 * Wraps the polyline geometry circle-arc routine as an arc approximation strategy.
 */
using SelroLia.Nesting.Data.Approximation;
using SelroLia.Model.Model2D;

namespace SelroLia.Nesting.CAD.Approximation
{
	public class CADArcsApproximation
	{
		public static ArcApproximation GedCADArcsApproximation()
		{
			// Each call builds a new instance around the method group.
			return new ArcApproximation(PolylineGeometry.GetCircleArcApproximationByArray);
		}
	}
}
