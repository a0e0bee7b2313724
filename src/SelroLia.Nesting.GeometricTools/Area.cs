/*
 * Computes signed area: points are scaled to Clipper integer coordinates, Clipper's area is taken
 * and divided by the squared scale, so clockwise input gives a negative value.
 */
using System.Collections.Generic;
using ClipperLib;
using SelroLia.Nesting.Data;
namespace SelroLia.Nesting.GeometricTools
{
    /// <summary>
    /// Площадь элемента
    /// </summary>
	public static class Area
	{
		public static double Calculate(IEnumerable<Point> vertices)
		{
            return ClipperLibConverter.ConvertAreaValue(Clipper.Area(vertices.ConvertNestingPolygon()));
		}

        public static double Calculate(Profile profile)
        {
            var clipperPoly = profile.ConvertNestingProfile();
            double sum=0;
            foreach (var item in clipperPoly)
            {
                // Signed sum, so a hole wound opposite to its outer contour subtracts.
                sum += Clipper.Area(item);
            }
            return ClipperLibConverter.ConvertAreaValue(sum);
        }
	}
}
