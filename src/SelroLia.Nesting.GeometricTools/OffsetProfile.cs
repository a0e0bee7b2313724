/*
 * Grows or shrinks profiles, and thickens polylines, using Clipper's offsetting with round joins.
 * Each method converts its input to Clipper integer paths and converts the distance to Clipper
 * units. It then runs ClipperOffset and converts the resulting polygons back into a Profile.
 * Offset moves every contour. OffsetOuterContour offsets only counterclockwise contours, one at a
 * time, and copies the rest. OffsetPolyline treats the vertices as an open path and returns a
 * closed band around it.
 */
using ClipperLib;
using System.Collections.Generic;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.GeometricTools {
    public static class OffsetProfile {
        public static Profile Offset(
            Profile A,
            double offset
        ) {
            var contours = ClipperLibConverter.ConvertNestingProfile(A);
            var offsetCn = new ClipperOffset();
            // etClosedPolygon treats each contour as a closed ring, so the round joins are applied
            // at every vertex, including the first.
            offsetCn.AddPaths(contours, JoinType.jtRound, EndType.etClosedPolygon);
            var result = new List<List<IntPoint>>();
            offsetCn.Execute(ref result, ClipperLibConverter.ConvertValue(offset));
            return ClipperLibConverter.ConvertClipperPolygons(result);
        }
        /// Applies offset only to Outer contours, inner contours are kept unchanged
        public static Profile OffsetOuterContour(
            Profile A,
            double offset
        ) {
            Profile offsettedProfile = new(false);
            foreach (Contour contour in A.Contours) {
                // Counterclockwise contours are treated as outer contours. Clockwise ones are
                // treated as holes and are copied as they are.
                if (contour.Orientation == Contour.OrientationType.Counterclockwise) {
                    var offsetCn = new ClipperOffset();
                    offsetCn.AddPath(ClipperLibConverter.ConvertNestingContour(contour), JoinType.jtRound, EndType.etClosedPolygon);
                    var result = new List<List<IntPoint>>();
                    offsetCn.Execute(ref result, ClipperLibConverter.ConvertValue(offset));
                    // An offset can split a contour or make it vanish, which gives zero or several
                    // polygons. In that case the original contour is kept instead.
                    if (result.Count == 1)
                        offsettedProfile.AddContour((Contour)ClipperLibConverter.ConvertClipperPolygon(result[0]));
                    else {// Unexpected case, an offset of an outer contour is expected to return one polygon
                        offsettedProfile.AddContour(contour);
                    }
                }
                else {
                    offsettedProfile.AddContour(contour);
                }
            }
            return offsettedProfile;
        }


        public static Profile OffsetPolyline(IEnumerable<Point> vertices, double offset) {
            var contours = ClipperLibConverter.ConvertPolyline(vertices);
            var offsetCn = new ClipperOffset();
            // etOpenRound offsets the open path on both sides with rounded caps, so the band is
            // about twice the offset wide.
            offsetCn.AddPath(contours, JoinType.jtRound, EndType.etOpenRound);
            var result = new List<List<IntPoint>>();
            offsetCn.Execute(ref result, ClipperLibConverter.ConvertValue(offset));
            return ClipperLibConverter.ConvertClipperPolygons(result);
        }
    }
}
