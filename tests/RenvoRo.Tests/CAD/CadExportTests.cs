/*
 * Checks how nesting results are drawn into CAD documents by Export. Each test builds a project,
 * runs the program's calculation by method name through Sketch.Calculate, and then exports the
 * result. The export goes to a file that is reopened, to the document Export keeps when given no
 * path, or into a document opened beforehand. The tests then read back areas, outlines grouped by
 * layer, leader notes, texts, dimensions and variables. Boxes are compared as rounded strings, and
 * AssertAreasAsLaidOut ties each drawn area back to the layout position it came from.
 */
using System;
using System.IO;
using System.Linq;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.CAD
{
    public class CadExportTests
    {
        /// <summary>
        /// Turns a box into a string key. Each value is rounded to three decimals with the
        /// Math.Round default of banker's rounding, and 0.0 is added, which turns a negative zero
        /// into a positive one so that -0 and 0 print alike. For example, Box(0, -0.0004, 150, 100)
        /// gives "0 0 150 100".
        /// </summary>
        static string Box(double l, double b, double r, double t) =>
            string.Join(" ", new[] { l, b, r, t }.Select(v => Math.Round(v, 3) + 0.0));

        static string Box(SelroLia.Drawing.Rectangle r) => Box(r.Left, r.Bottom, r.Right, r.Top);

        /// <summary>
        /// Expected layer name for one part and side: the resource prefix, then the part ID, a dash
        /// and the side. Part 7 on side 1 gives the prefix followed by "7-1".
        /// </summary>
        static string Layer(int partId, int side) => Sketch.Res("Str_CNCLayerNamePrefix") + partId + "-" + side;

        /// <summary>
        /// Puts the given parts on a single 800 by 500 board of count 1 and runs the program's
        /// guillotine calculation; callers read the layouts from Results[0].
        /// </summary>
        static Project Guillotine(params PartDefinition[] parts)
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            foreach (var part in parts)
                project.AddPart(part);
            project.AddSheet(RectangularSheet.CreateRectangularSheet("board", "", "", 800, 500, 1));
            Sketch.Calculate("CalculateForGuillotineTyp", project);
            return project;
        }

        /// <summary>One area per placed part, where the layout puts it, its round holes included.</summary>
        static void AssertAreasAsLaidOut(Document doc, SheetLayout layout)
        {
            var areas = doc.GetAreas();
            // Counting first makes a missing or extra area fail here rather than inside the
            // per-position loop.
            Assert.Equal(layout.PartPositions.Count, areas.Count);
            foreach (var pos in layout.PartPositions)
            {
                var placed = pos.ProfileAtPosition(new Point(), true, true);
                var r = placed.GetBoundingRectangle();
                // Assert.Single fails both when no area has the part's rounded box and when two
                // areas share it.
                var area = Assert.Single(areas, a => Box(a.BoundRect) == Box(r.Left, r.Bottom, r.Right, r.Top));
                // A contour counts as a hole when its first segment is a circle, so an outer
                // contour that does not start with a circle drops out.
                var holes = Enumerable.Range(0, area.ContourCount).Select(i => area.GetContour(i).GetSegment(0).Geometry).OfType<CircleGeometry>();
                // Centres are compared in order, so the drawn circles must come in the same order
                // as the circle contours of the placed profile.
                Assert.Equal(placed.Contours.OfType<CircleContour>().Select(c => Box(c.Center.X, c.Center.Y, 0, 0)),
                    holes.Select(c => Box(c.CenterX, c.CenterY, 0, 0)));
            }
        }

        [Fact]
        public void AGuillotineResultIsDrawnInANewDocument()
        {
            var src = SelroLia.Application.NewDocument();
            // The tombstone area drawn in a scratch document becomes a part through Import, so the
            // exported part comes from CAD geometry rather than a plain rectangle.
            var tomb = new Import(src, Units.mm(), "", "", "").ImportAreaAsPart(Sketch.Tombstone(src, 1000));
            tomb.Name = "tomb";
            tomb.Count = 2;
            var project = Guillotine(tomb, PartDefinition.CreateRectangularPart("shelf", 150, 100, 1));
            var layout = project.Results[0].Layouts.Single();
            var path = Path.Combine(Path.GetTempPath(), "renvoro-cad-layout.grb");

            // As the program's "export to a CAD file" does.
            var export = new Export(new ExportSettings(), project.ProjectType, Units.mm(), path);
            Assert.True(export.ExportProjectResults(project));
            // The drawing is saved and then opened again, so the checks below read what was
            // written to the file.
            Assert.True(export.SaveAndClose());
            var doc = SelroLia.Application.OpenDocument(path);
            File.Delete(path);

            AssertAreasAsLaidOut(doc, layout);
            var layers = doc.GetOutlines().GroupBy(o => o.Layer.Name).ToDictionary(g => g.Key, g => g.Count());
            // The sheet layer holds four outlines. Each placed copy of a part gives four outlines
            // on side 1 and one on side 0. The two tombs therefore give 2 × 4 and 2, and the shelf
            // gives 4 on side 1.
            Assert.Equal(4, layers[Sketch.Res("Str_SheetLayerName")]);
            Assert.Equal(2 * 4, layers[Layer(project.Parts[0].ID, 1)]);
            Assert.Equal(2, layers[Layer(project.Parts[0].ID, 0)]);
            Assert.Equal(4, layers[Layer(project.Parts[1].ID, 1)]);

            var notes = Sketch.Objects(doc).OfType<LeaderNote>().ToList();
            Assert.Equal(3, notes.Count);
            var tombNote = notes.Single(n => n.TextOnLeader == "tomb");
            // The text under the tomb's note is its count followed by the piece resource, here "2"
            // for the two tombs.
            Assert.Equal("2" + Sketch.Res("Str_Piece"), tombNote.TextUnderLeader);
            var arrow = tombNote.GetPoint(0);
            // The arrow must fall strictly inside the bounding box of an area with two contours,
            // which the plain rectangular shelf does not have.
            Assert.True(doc.GetAreas().Any(a => a.ContourCount == 2 && a.BoundRect.Left < arrow.X && arrow.X < a.BoundRect.Right
                && a.BoundRect.Bottom < arrow.Y && arrow.Y < a.BoundRect.Top), $"the arrow at {arrow.X};{arrow.Y} misses the tombs");
            var sheetNote = notes.Single(n => n.TextOnLeader == "800x500");
            // KIM is written with at most five decimals and no trailing zeros: 0.81234567 gives
            // "0.81235", and 0.75 gives "0.75".
            Assert.Equal(Sketch.Res("Str_KIM") + " " + layout.KIM.ToString("0.#####"), sheetNote.TextUnderLeader);
            Assert.Equal(800, sheetNote.GetPoint(0).Y, 6);
        }

        [Fact]
        public void PartsFromASavedDrawingAreCopiedFromTheirArea()
        {
            var src = SelroLia.Application.NewDocument();
            // The tombstone is saved to disk so that AreasImporting reads it back from the file.
            Sketch.Tombstone(src, 1000);
            var path = Path.Combine(Path.GetTempPath(), "renvoro-cad-tomb.grb");
            src.SaveAs(path);
            try
            {
                PartDefinition tomb;
                using (var importing = new AreasImporting("", Units.mm()))
                    tomb = importing.ImportAreasAsParts(path).Single();
                tomb.Count = 3;
                var project = Guillotine(tomb);

                // With a null path nothing is saved, and the drawing is read from export.Document.
                var export = new Export(new ExportSettings(), project.ProjectType, Units.mm(), null);
                Assert.True(export.ExportProjectResults(project));

                AssertAreasAsLaidOut(export.Document, project.Results[0].Layouts.Single());
                var outlines = export.Document.GetOutlines().ToList();
                // Three tombs give 3 × 4 outlines on side 1 and one outline each on side 0.
                Assert.Equal(3 * 4, outlines.Count(o => o.Layer.Name == Layer(project.Parts[0].ID, 1)));
                Assert.Equal(3, outlines.Count(o => o.Layer.Name == Layer(project.Parts[0].ID, 0)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TheSettingsAskForCutsMarksDimensionsAndTheReport()
        {
            var project = Guillotine(PartDefinition.CreateRectangularPart("door", 300, 200, 2), PartDefinition.CreateRectangularPart("shelf", 150, 100, 1));
            var layout = project.Results[0].Layouts.Single();
            var doc = SelroLia.Application.NewDocument();
            var report = Path.Combine(Path.GetTempPath(), "renvoro-cad-report.xml");
            var settings = new ExportSettings
            {
                GenerateInActiveDocument = true, CreateDims = true, CreateGuillotineCuts = true, MarkIdenticalParts = true,
                CreateHatchesOnBusinessWastes = true, ReportFilepath = report, CreateReportFilepathVariable = true
            };

            // GenerateInActiveDocument draws into the document created above, which is why every
            // check reads doc.
            Assert.True(new Export(settings, project.ProjectType, Units.mm(), "").ExportProjectResults(project));

            // Business wastes are hatched areas beside the parts.
            var wastes = layout.Rests.Where(r => r.BusinessWaste).Select(r => Box(r.Rectangle.Left, r.Rectangle.Bottom, r.Rectangle.Right, r.Rectangle.Top)).ToList();
            // Without at least one waste, the Contains check below would pass on nothing.
            Assert.NotEmpty(wastes);
            var boxes = doc.GetAreas().Select(a => Box(a.BoundRect)).ToList();
            // The areas are the placed parts plus one hatched area per business waste, and nothing
            // more.
            Assert.Equal(layout.PartPositions.Count + wastes.Count, boxes.Count);
            Assert.All(wastes, w => Assert.Contains(w, boxes));
            Assert.Equal(layout.Cuts.Count, doc.GetOutlines().Count(o => o.Style == OutlineStyle.Dashed));
            // Each placed part is labelled with its part ID. Both sides are sorted so drawing
            // order does not matter, but duplicates must match in number: the two doors give their
            // ID twice.
            Assert.Equal(layout.PartPositions.Select(p => p.PartID.ToString()).OrderBy(s => s), doc.GetTexts().Select(t => t.TextValue).OrderBy(s => s));
            // Dimensions run between neighbouring cuts across and along the sheet, and over the sheet itself.
            int xs = layout.Cuts.Where(c => c.Start.X == c.End.X).Select(c => c.Start.X).Distinct().Count();
            int ys = layout.Cuts.Where(c => c.Start.Y == c.End.Y).Select(c => c.Start.Y).Distinct().Count();
            // For example, vertical cuts at X 300 and 450 give xs = 2, and one horizontal cut at Y
            // 200 gives ys = 1, so 1 + 0 + 2 = 3 dimensions. Math.Max keeps a direction with no
            // cuts from counting -1.
            Assert.Equal(Math.Max(xs - 1, 0) + Math.Max(ys - 1, 0) + 2, Sketch.Objects(doc).OfType<LinearDimension>().Count());
            Assert.True(File.Exists(report));
            File.Delete(report);
            var variable = Sketch.Objects(doc).OfType<Variable>().Single();
            Assert.Equal("$" + Sketch.Res("Str_ReportFile"), variable.Name);
            // The variable's name is "$" plus the resource, and its expression is the report path
            // in double quotes.
            Assert.Equal("\"" + report + "\"", variable.Expression);
        }

        [Fact]
        public void ALinearResultIsDrawnOnOnePage()
        {
            // The visible width 40 becomes the drawn height of the bars and parts.
            var project = new Project(ProjectNestingType.LinearCutting) { LinearVisibleWidth = 40 };
            project.AddPart(PartDefinition.CreateLinearPart("rail", 300, 3));
            project.AddPart(PartDefinition.CreateLinearPart("post", 450, 1));
            project.AddSheet(RectangularSheet.CreateLinearSheet("bar", "", "", 1000, 2));
            Sketch.Calculate("CalculateForLinearTyp", project);
            // Three 300 rails and a 450 post need 1350 of bar, more than one 1000 bar holds, so
            // both bars are used.
            Assert.Equal(2, project.Results[0].Layouts.Count);

            var export = new Export(new ExportSettings { GenerateOnOnePage = true }, project.ProjectType, Units.mm(), null);
            Assert.True(export.ExportProjectResults(project));
            var doc = export.Document;

            // There are four areas, one per placed piece, and GenerateOnOnePage puts them all on
            // one page.
            Assert.Equal(4, doc.GetAreas().Count);
            Assert.Single(doc.GetAreas().Select(a => a.Page).Distinct());
            // For each group named "bar", the bounds of its outlines give the drawn bar's bottom,
            // top and width.
            var bars = Sketch.Objects(doc).OfType<ModelObjectGroup>().Where(g => g.Name == "bar")
                .Select(g => g.Objects.OfType<Outline>().Select(o => o.BoundRect).ToList())
                .Select(r => (Bottom: r.Min(x => x.Bottom), Top: r.Max(x => x.Top), Width: r.Max(x => x.Right) - r.Min(x => x.Left))).ToList();
            Assert.Equal(2, bars.Count);
            Assert.All(bars, b => Assert.Equal("1000x40", b.Width + "x" + (b.Top - b.Bottom)));
            // One bar must lie wholly above the other.
            Assert.True(bars[0].Top < bars[1].Bottom || bars[1].Top < bars[0].Bottom);

            // Each placed part is drawn as four separate lines.
            Assert.Equal(4 * 4, doc.GetOutlines().Count(o => o is ConstructionOutline && o.Layer.Name.StartsWith(Sketch.Res("Str_CNCLayerNamePrefix"))));

            var notes = Sketch.Objects(doc).OfType<LeaderNote>().ToList();
            var piece = Sketch.Res("Str_Piece");
            // The notes other than the bars' "1000" notes count identical pieces per bar with
            // their size, width first. One bar holds two rails, and the other holds one rail and
            // the post.
            Assert.Equal(new[] { "1" + piece + " 40×300", "1" + piece + " 40×450", "2" + piece + " 40×300" },
                notes.Where(n => n.TextOnLeader != "1000").Select(n => n.TextUnderLeader).OrderBy(s => s));
            // The note of each bar points at its top edge.
            Assert.Equal(bars.Select(b => Math.Round(b.Top, 6)).OrderBy(y => y),
                notes.Where(n => n.TextOnLeader == "1000").Select(n => Math.Round(n.GetPoint(0).Y, 6)).OrderBy(y => y));
        }
    }
}
