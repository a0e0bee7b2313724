/*
 * Checks the geometry tools on small shapes whose areas and bounds can be worked out by hand:
 * boolean difference and intersection of profiles, outward offsetting, simplification within a
 * flexure, and point containment in a profile with a hole. Square and DistanceToSegment are local
 * helpers used to build inputs and to measure results. The containment test reuses the
 * arc-and-hole figure from the project file tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;
using Xunit;

namespace RenvoRo.Tests.Geometry
{
    public class GeometryTests
    {
        static Profile Square(double x, double y, double side)
        {
            // The square spans x to x + side and y to y + side.
            return Profile.CreateRectProfile(new Rect(x, y, x + side, y + side));
        }

        [Fact]
        public void DifferenceOfSheetAndPlacedPartLeavesThePartAsAHole()
        {
            var sheet = Profile.CreateRectProfile(100, 50);
            var part = PartDefinition.CreateRectangularPart("p", 20, 10, 1);
            // A 20 x 10 part is placed with its corner at (30, 20), well inside the 100 x 50
            // sheet.
            var pos = PartPosition.CreateFigurePosition(1, 0, 1, 0, new Point(30, 20), false, 0, false);
            pos.Part = part;

            // The difference is one profile: the sheet outline with the part cut out as a
            // clockwise inner contour, of area 5000 − 200 = 4800.
            var rest = Assert.Single(BooleanOperation.Difference(sheet, new[] { pos.ProfileAtPosition(new Point(), false, true) }));
            Assert.Equal(100 * 50 - 20 * 10, rest.Area, 6);
            Assert.Equal(100 * 50 - 20 * 10, Area.Calculate(rest), 6);
            // Area, the static Area.Calculate and the hole count all agree on that single profile.
            Assert.Equal(1, rest.GetHolesNumber());
            var hole = rest.Contours.Single(c => c.Orientation == Contour.OrientationType.Clockwise).GetBoundingRectangle();
            Assert.Equal(30, hole.Left, 6);
            // Top is the larger y here: the hole spans y from 20 to 30.
            Assert.Equal(30, hole.Top, 6);
        }

        [Fact]
        public void OverlappingPartsIntersectOverTheirCommonArea()
        {
            var a = Square(0, 0, 10);
            // b overlaps a on x from 6 to 10 and y from 7 to 10, a 4 x 3 patch of area 12. `far`
            // touches neither.
            var b = Square(6, 7, 10);
            var far = Square(50, 50, 10);

            Assert.True(BooleanOperation.HasIntersection(a, b));
            Assert.False(BooleanOperation.HasIntersection(a, far));
            // Intersecting with both candidates yields only the overlap with b, because `far`
            // contributes nothing.
            var common = Assert.Single(BooleanOperation.Intersection(a, new[] { b, far }));
            Assert.Equal(4 * 3, common.Area, 6);
            // FilterByIntersection keeps just the candidates that touch a, in their input order.
            Assert.Equal(new[] { b }, BooleanOperation.FilterByIntersection(new[] { b, far }, a));
        }

        [Fact]
        public void OffsetGrowsEachSideByTheDistance()
        {
            // The 30 x 10 rectangle from (10, 20) to (40, 30), grown by 2 on every side, gives
            // bounds 8 to 42 on x and 18 to 32 on y, with Bottom as the smaller y.
            var grown = OffsetProfile.Offset(Profile.CreateRectProfile(new Rect(10, 20, 40, 30)), 2).GetBoundingRectangle();
            Assert.Equal(8, grown.Left, 3);
            Assert.Equal(18, grown.Bottom, 3);
            Assert.Equal(42, grown.Right, 3);
            Assert.Equal(32, grown.Top, 3);
        }

        [Fact]
        public void SimplificationByLinesKeepsEveryVertexWithinTheFlexure()
        {
            // A 20x10 block whose top side ripples by less than the flexure.
            var points = new List<Point>
            {
                new Point(0, 0), new Point(0, -10), new Point(20, -10), new Point(20, 0), new Point(19, -0.8),
                new Point(18, 0.5), new Point(12, -0.2), new Point(8, 0.7), new Point(4, -0.6), new Point(1, -0.2)
            };
            var original = new Profile(200);
            original.AddContour(new FigureContour(points, Contour.OrientationType.Counterclockwise));

            const double flexure = 1;
            // ByLines replaces runs of vertices with straight segments whenever every dropped
            // vertex stays within the flexure of 1.
            var simplified = ProfileSimplifier.Simplify(original, ProfileSimplifier.Method.ByLines, flexure);
            var kept = ((FigureContour)simplified.Contours.Single()).Objects;
            // Once the rest of the ripple fits the chord back to the start, no more vertices are kept.
            Assert.Equal(new double[] { 0, 0, 20, 20, 19, 18 }, kept.Select(o => o.Begin.X));
            // Each original vertex, ripple points included, must lie within the flexure of some
            // kept segment, measured to the segment and not to its infinite line.
            foreach (var p in points)
            {
                double distance = kept.Min(o => DistanceToSegment(p, o.Begin, o.End));
                Assert.True(distance <= flexure, $"{p} lies {distance} from the simplified outline");
            }
        }

        [Fact]
        public void APointInAHoleIsOutsideTheProfile()
        {
            var profile = Data.ProjectFileTests.FigureWithArcAndHole();
            // A point inside the hole counts as outside, while points on solid material count as
            // inside.
            Assert.False(ProfileTools.CheckIfContains(profile, new Point(15, 10)));
            Assert.True(ProfileTools.CheckIfContains(profile, new Point(5, 10)));
            Assert.True(ProfileTools.CheckIfContains(profile, new Point(20, 28)));
            Assert.False(ProfileTools.CheckIfContains(profile, new Point(39, 29)));
        }

        static double DistanceToSegment(Point p, Point a, Point b)
        {
            var ab = b - a;
            // t projects p onto the line through a and b and is clamped to [0, 1], so the nearest
            // point stays on the segment. For example, p = (2, 1), a = (0, 0), b = (4, 0) gives t
            // = 0.5 and a distance of 1.
            double t = Math.Max(0, Math.Min(1, Point.ScalarProduct(p - a, ab) / ab.GetSquare()));
            return p.DistanceTo(a + t * ab);
        }
    }
}
