/*
 * Small helpers over the Clipper conversion. One builds a band-shaped profile around an open
 * polyline, and the other tests whether a point lies inside a profile using its cached Clipper
 * polygons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.GeometricTools
{
    public static class ProfileTools
    {
        public static Profile CreateThickProfileFromUnclosedPolyline(IEnumerable<Point> vertices, double thickness) {
            return OffsetProfile.OffsetPolyline(vertices, thickness);
        }

        public static bool CheckIfContains(Profile profile, Point point) {
            List<List<IntPoint>> Polygons = ClipperProfileCache.GetClipperProfile(profile);
            var clipperPoint = ClipperLibConverter.ConvertToClipperPoint(point);
            // PointInPolygon gives 0 outside, 1 inside and −1 on the boundary, so Abs counts the
            // boundary as inside. A point inside an outer contour and outside its holes sums to 1;
            // a point inside a hole sums to 2 and is rejected.
            int nInts = Polygons.Select(P => Math.Abs(Clipper.PointInPolygon(clipperPoint, P))).Sum();
            return nInts == 1;
        }
    }
}
