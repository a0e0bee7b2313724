/*
 * Round-trips a figure project through Project.Save and Project.Load on a memory stream. The
 * project has rectangular, figure, contour and linear items, a defect and a result layout. The
 * test checks that parts, sheets, defects and the layout return, and that the layout's links
 * resolve to the loaded objects. FigureWithArcAndHole is also used by the other test files as a
 * figure with an arc and a hole.
 */
using System.IO;
using System.Linq;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.Data
{
    public class ProjectFileTests
    {
        /// <summary>A 40x30 outline with an arc on its top side and a square hole.</summary>
        internal static Profile FigureWithArcAndHole()
        {
            var outer = new FigureContour { Orientation = Contour.OrientationType.Counterclockwise };
            // The outline runs (0,0)→(40,0)→(40,20), arcs through (20,30) to (0,20), then goes
            // back down to (0,0).
            outer.Objects.Add(new ContourLine(new Point(0, 0), new Point(40, 0)));
            outer.Objects.Add(new ContourLine(new Point(40, 0), new Point(40, 20)));
            outer.Objects.Add(new ContourArc(new Point(40, 20), new Point(20, 30), new Point(0, 20)));
            outer.Objects.Add(new ContourLine(new Point(0, 20), new Point(0, 0)));
            // The 10 by 10 square hole runs clockwise, the opposite of the counterclockwise
            // outline.
            var hole = new FigureContour(new Rect(10, 5, 20, 15)) { Orientation = Contour.OrientationType.Clockwise };
            var profile = new Profile(40 * 20 - 100, true);
            profile.AddContour(outer);
            profile.AddContour(hole);
            return profile;
        }

        [Fact]
        public void SaveThenLoadGivesTheSameProject()
        {
            var project = new Project(ProjectNestingType.FigureCutting);
            Assert.True(project.AddPart(PartDefinition.CreateRectangularPart("plate", "P-1", 100, 50, 3)));
            Assert.True(project.AddPart(new PartDefinition(FigureWithArcAndHole(), PartColor.Red()) { Name = "bracket", Count = 2 }));
            var rect = project.AddSheet(RectangularSheet.CreateRectangularSheet("sheet", "S-1", "steel", 1000, 500, 2));
            var contour = project.AddSheet(new ContourSheet(FigureWithArcAndHole()) { Name = "scrap" });
            var linear = project.AddSheet(RectangularSheet.CreateLinearSheet("bar", "B-1", "", 6000, 4));
            project.Defects.Add(new Defect("crack", rect.ID, 10, 20, 30, 40));

            var layout = new SheetLayout(rect.ID, 0, rect.GetBoundingRectangle(), rect.GetArea(), rect.MaterialType) { FigureRests = new System.Collections.Generic.List<SheetFigureRest>() };
            // Parts are given by ID; IDs 1 and 2 must resolve to plate and bracket after loading.
            layout.AddFigurePart(1, 0, new Point(0, 0), false, 0, false);
            layout.AddFigurePart(2, 0, new Point(200, 10), true, 90, true);
            // The rest spans 300..1000, starting where the cut at x = 300 divides the sheet.
            layout.Rests.Add(new SheetRest(layout, new Rect(300, 0, 1000, 500), true));
            layout.AddCut(new LineCut(new Point(300, 0), new Point(300, 500)));
            // The 700 by 500 rest has area 350000, the value checked after loading.
            layout.AddFigureRest(new SheetFigureRest(Profile.CreateRectProfile(700, 500), 350000, "steel", true));
            project.SetResult(new NestingResult(5, 0, 2, 0.5, 0.4, new System.Collections.Generic.List<SheetLayout> { layout }, 123));

            var stream = new MemoryStream();
            Assert.True(project.Save(stream));
            // The stream is rewound so Load reads from the start rather than from the end of what
            // Save wrote.
            stream.Position = 0;
            var loaded = Project.Load(stream);

            Assert.NotNull(loaded);
            Assert.Equal(project.Name, loaded.Name);
            Assert.Equal(ProjectNestingType.FigureCutting, loaded.ProjectType);
            Assert.Equal(new[] { "plate", "bracket" }, loaded.Parts.Select(p => p.Name));
            Assert.Equal("P-1", loaded.Parts[0].Notation);
            Assert.Equal(3, loaded.Parts[0].Count);
            Assert.True(loaded.Parts[0].IsRectangle());
            Assert.Equal(PartColor.Red().RGB, loaded.Parts[1].Color.RGB);
            for (int i = 0; i < 2; i++)
                Assert.True(Profile.CompareProfiles(project.Parts[i].GetOriginalProfile(), loaded.Parts[i].GetOriginalProfile(), 1e-9));
            Assert.Equal(1, loaded.Parts[1].GetOriginalProfile().GetHolesNumber());
            Assert.IsType<ContourArc>(((FigureContour)loaded.Parts[1].PartProfile.Contours[0]).Objects[2]);

            Assert.Equal(3, loaded.Sheets.Count);
            // The sheet was made with 1000, 500 and comes back 500 wide and 1000 long.
            Assert.Equal(500, ((RectangularSheet)loaded.Sheets[0]).Width);
            Assert.Equal(1000, ((RectangularSheet)loaded.Sheets[0]).Length);
            Assert.Equal("steel", loaded.Sheets[0].MaterialType);
            Assert.True(Profile.CompareProfiles(((ContourSheet)contour).SheetProfile, ((ContourSheet)loaded.Sheets[1]).SheetProfile, 1e-9));
            Assert.Equal(6000, loaded.Sheets[2].GetLinearSheetSize());
            // Sheet IDs survive the round trip, which keeps defects and layouts pointing at the
            // right sheet.
            Assert.Equal(linear.ID, loaded.Sheets[2].ID);

            var defect = Assert.Single(loaded.Defects);
            Assert.Equal(rect.ID, defect.SheetID);
            Assert.Equal(40, defect.Rectangle.Width);
            Assert.Equal(30, defect.Rectangle.Height);

            var loadedLayout = Assert.Single(loaded.Results.Single().Layouts);
            // The layout's sheet resolves to the loaded sheet instance itself.
            Assert.Same(loaded.Sheets[0], loadedLayout.Sheet);
            Assert.Equal(123, loaded.Results[0].CalculationTimeTicks);
            Assert.Equal(new[] { loaded.Parts[0], loaded.Parts[1] }, loadedLayout.PartPositions.Select(p => p.Part));
            var turned = loadedLayout.PartPositions[1];
            Assert.True(turned.Rotated && turned.Inverted);
            Assert.Equal(90, turned.AngleDeg);
            Assert.Equal(200, turned.Position.X);
            // Each rest is linked back to the layout that owns it.
            Assert.Same(loadedLayout, loadedLayout.Rests.Single().OwnerSheetLayout);
            Assert.Equal(300, loadedLayout.Cuts.Single().Start.X);
            Assert.Equal(350000, loadedLayout.FigureRests.Single().Area);
            // A freshly loaded project does not count as changed.
            Assert.False(loaded.Changed);
        }

        [Fact]
        public void LoadOfAnythingButAProjectGivesNull()
        {
            // Well-formed XML with a different root element gives null instead of an exception.
            Assert.Null(Project.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<NotAProject/>"))));
        }
    }
}
