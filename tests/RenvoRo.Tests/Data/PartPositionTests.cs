/*
 * Checks where PartPosition puts a part's outline. For a rotated guillotine placement, the profile
 * is shifted by the sheet origin while the bounding rectangle is not. For a figure placement,
 * rotation, X mirroring and the move are applied in that order, traced on an L-shaped outline.
 */
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.Data
{
    public class PartPositionTests
    {
        /// <summary>
        /// Compares each edge to six decimal places.
        /// </summary>
        static void AssertRect(double left, double bottom, double right, double top, Rect r)
        {
            Assert.Equal(left, r.Left, 6);
            Assert.Equal(bottom, r.Bottom, 6);
            Assert.Equal(right, r.Right, 6);
            Assert.Equal(top, r.Top, 6);
        }

        [Fact]
        public void RotatedGuillotinePlacementLiesAtItsPositionTurned()
        {
            var part = PartDefinition.CreateRectangularPart("p", 100, 40, 1);
            var pos = PartPosition.CreateGuillotinePosition(part, 0, 1, 0, new Point(10, 20), true, false);

            // The turned 100 by 40 part covers 40 by 100 from (10,20), giving 10..50 and 20..120.
            // The (1000,2000) origin shifts only the profile, to 1010..1050 and 2020..2120.
            AssertRect(1010, 2020, 1050, 2120, pos.ProfileAtPosition(new Point(1000, 2000), true, false).GetBoundingRectangle());
            AssertRect(10, 20, 50, 120, pos.GetBoundingRect());
        }

        [Fact]
        public void FigurePlacementRotatesMirrorsThenMoves()
        {
            // An L-shaped outline: (0,0)-(30,0)-(30,10)-(10,10)-(10,20)-(0,20).
            var outline = new FigureContour(new System.Collections.Generic.List<Point>
            {
                new Point(0, 0), new Point(30, 0), new Point(30, 10), new Point(10, 10), new Point(10, 20), new Point(0, 20)
            }, Contour.OrientationType.Counterclockwise);
            var profile = new Profile(400);
            profile.AddContour(outline);
            var part = new PartDefinition(profile, PartColor.Black());
            var pos = PartPosition.CreateFigurePosition(1, 0, 1, 0, new Point(100, 50), true, 90, true);
            pos.Part = part;

            // Turned by 90 degrees the shape spans x -20..0, y 0..30; mirrored in X it spans 0..20.
            var placed = pos.ProfileAtPosition(new Point(), false, true);
            AssertRect(100, 50, 120, 80, placed.GetBoundingRectangle());
            // The L shape has area 30·10 + 10·10 = 400, and turning and mirroring keep that area.
            Assert.Equal(400, placed.Area, 6);
            // The corner at (30,10) goes to (-10,30), then to (10,30) and (110,80).
            Assert.Contains(((FigureContour)placed.Contours[0]).Objects, o => Point.AreNear(o.Begin, new Point(110, 80), 1e-9));
        }
    }
}
