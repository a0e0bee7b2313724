/*
 * Checks that closed areas drawn in a CAD document become nesting parts or contour sheets with the
 * expected size, area, holes, arcs and identifiers. The Sketch helpers draw areas segment by
 * segment into a fresh document. Some helpers use reflection to reach non-public members. Each
 * test draws its own areas, then runs Import, AreasImporting or ProfileUpdating on the document or
 * a saved file and inspects the profiles that come back. Tests that write a temporary drawing
 * delete it in a finally block, so the file goes away even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RenvoRo.Tests.UI;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Data;
using Xunit;
using Contour = SelroLia.Nesting.Data.Contour;

namespace RenvoRo.Tests.CAD
{
    /// <summary>Drawings made on the CAD stand-in as a user draws them, and what the export left in them.</summary>
    internal static class Sketch
    {
        /// <summary>A closed polygon area; each pair of numbers is a corner.</summary>
        public static Area Polygon(Document doc, params double[] xy)
        {
            var area = new Area(doc);
            var contour = area.AppendContour();
            // Numbers are read in pairs, and the modulo wraps the last segment back to the first
            // corner. With four corners (eight numbers), the pass at i = 6 draws from (xy[6],
            // xy[7]) to (xy[0], xy[1]), which closes the contour.
            for (int i = 0; i < xy.Length; i += 2)
                new ContourSegment(contour, new LineGeometry(xy[i], xy[i + 1], xy[(i + 2) % xy.Length], xy[(i + 3) % xy.Length]));
            return area;
        }

        /// <summary>
        /// A 100 x 100 tombstone standing at (x, 0): a half-circle of radius 50 on a 100 x 50 box, with a
        /// round hole of radius 10 centred at (x + 50, 40). Its left edge is drawn downwards.
        /// </summary>
        public static Area Tombstone(Document doc, double x)
        {
            var area = new Area(doc);
            var outer = area.AppendContour();
            new ContourSegment(outer, new LineGeometry(x, 0, x + 100, 0));
            new ContourSegment(outer, new LineGeometry(x + 100, 0, x + 100, 50));
            // All three points lie on the circle of radius 50 about (x + 50, 50), which gives the
            // half-circle whose radius and centre the first test checks.
            new ContourSegment(outer, new CircleArcGeometry(x + 100, 50, x + 50, 100, x, 50));
            // The segment runs from (x, 0) to (x, 50), the reverse of the loop's direction, so the
            // import has to join segments whichever way their ends are given.
            new ContourSegment(outer, new LineGeometry(x, 0, x, 50));
            // A second contour holding one full circle becomes the profile's hole.
            new ContourSegment(area.AppendContour(), new CircleGeometry(x + 50, 40, 10));
            return area;
        }

        /// <summary>
        /// Box 5000 plus half-circle 3926.99 minus hole 314.16 gives about 8612.83.
        /// </summary>
        public const double TombstoneArea = 100 * 50 + Math.PI * 50 * 50 / 2 - Math.PI * 10 * 10;

        /// <summary>
        /// Reads the document's private object list by reflection.
        /// </summary>
        public static List<ModelObject> Objects(Document doc) => Ui.Get<List<ModelObject>>(doc, "_objects");

        /// <summary>The program's own calculation entry (internal to the CAD library, as ProjectForm calls it).</summary>
        public static NestingResult Calculate(string method, Project project)
        {
            try
            {
                // Calls the non-public static method of that name with the project as its only
                // argument.
                return (NestingResult)typeof(Extensions.Extension).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { project });
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps whatever the method throws, so the inner exception is rethrown
                // to let callers see its own type.
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Reads a resource string through a property that may be public or not.
        /// </summary>
        public static string Res(string name) =>
            (string)typeof(Import).Assembly.GetType("SelroLia.Nesting.CAD.Properties.Resources")
                .GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
    }

    public class CadImportTests
    {
        /// <summary>
        /// The outer contour runs counterclockwise and holes run clockwise. Single throws unless
        /// the profile has exactly one hole, which holds for the tombstone.
        /// </summary>
        static Contour Hole(Profile p) => p.Contours.Single(c => c.Orientation == Contour.OrientationType.Clockwise);

        [Fact]
        public void AreasOfADrawingBecomePartsWithTheirProfiles()
        {
            var doc = SelroLia.Application.NewDocument();
            var box = Sketch.Polygon(doc, 10, 10, 210, 10, 210, 110, 10, 110);
            var tomb = Sketch.Tombstone(doc, 300);
            // An ellipse with semi-axes 40 and 20 turned by 45 degrees.
            var ellipse = new Area(doc);
            // c·√2 = 40 and s·√2 = 20, so (500 + c, 50 + c) lies 40 from the centre at 45 degrees
            // and (500 − s, 50 + s) lies 20 from it at 135 degrees.
            double c = 40 / Math.Sqrt(2), s = 20 / Math.Sqrt(2);
            new ContourSegment(ellipse.AppendContour(), new EllipseGeometry(500, 50, 500 + c, 50 + c, 500 - s, 50 + s));

            // As the plug-in's "selected areas as parts" command does when picking ends.
            var parts = new Import(doc, Units.mm(), "", "", "").ImportAreasAsParts(new List<Area> { box, tomb, ellipse });

            Assert.Equal(3, parts.Count);
            // The box spans 10 to 210 by 10 to 110, so 200 x 100 and area 20000; its HatchID is
            // the drawn area's ObjectId.
            Assert.Equal("200x100", parts[0].GetSize().ToString());
            Assert.Equal(20000, parts[0].GetArea(), 6);
            Assert.Equal(0, parts[0].GetProfileHolesNumber());
            Assert.Equal((uint)box.ObjectId, parts[0].HatchID);

            var shape = parts[1].PartProfile;
            Assert.Equal(Sketch.TombstoneArea, shape.Area, 6);
            var outer = (FigureContour)shape.Contours.Single(x => x.Orientation == Contour.OrientationType.Counterclockwise);
            Assert.Equal(new Rect(300, 0, 400, 100).ToString(), outer.GetBoundingRectangle().ToString());
            // The half-circle has to stay a single arc with its centre and radius, not be split
            // into lines.
            var arc = outer.Objects.OfType<ContourArc>().Single();
            Assert.Equal(50, arc.Radius, 6);
            Assert.True(Point.AreNear(new Point(350, 50), arc.Center, 1e-6));
            Assert.Equal(10, ((CircleContour)Hole(shape)).Radius, 6);
            Assert.Equal(1, parts[1].GetProfileHolesNumber());

            var oval = parts[2].GetBoundingRectangle();
            // For an ellipse turned 45 degrees, half the box width is √(40²/2 + 20²/2) = √1000 ≈
            // 31.62, which equals √(c² + s²). The width is therefore about 63.25, and the height
            // is the same because both axes lean equally.
            Assert.Equal(2 * Math.Sqrt(c * c + s * s), oval.Width, 0.01);
            Assert.Equal(oval.Width, oval.Height, 0.01);
            Assert.Equal(Math.PI * 40 * 20, parts[2].GetArea(), 6);

            // The context-menu command takes the areas of the selection and skips other objects.
            doc.Selection.Add(new FreeNode(doc, 0, 0));
            doc.Selection.Add(tomb);
            // The free node is not an area, so only the tombstone comes back.
            var selected = Assert.Single(new Import(doc, Units.mm(), "", "", "").GetAllSelectedParts());
            Assert.Equal(Sketch.TombstoneArea, selected.GetArea(), 6);
        }

        [Fact]
        public void AreasOfADrawingBecomeContourSheets()
        {
            var doc = SelroLia.Application.NewDocument();
            var tomb = Sketch.Tombstone(doc, 0);
            // The same tombstone, placed at the origin, becomes a sheet whose profile still
            // carries its round hole.
            var sheet = (ContourSheet)Assert.Single(new Import(doc, Units.mm()).ImportAreasAsSheets(new List<Area> { tomb }));
            Assert.Equal(Sketch.TombstoneArea, sheet.GetArea(), 6);
            Assert.Equal("100x100", sheet.GetSize().ToString());
            Assert.Equal(1, sheet.SheetProfile.GetHolesNumber());

            doc.Selection.Add(tomb);
            // A sheet taken from the selection remembers the area it came from through HatchID.
            Assert.Equal((uint)tomb.ObjectId, Assert.Single(new Import(doc, Units.mm()).GetAllSelectedSheets()).HatchID);
        }

        [Fact]
        public void ADrawingFileGivesTheAreasOfItsNestingLayerInProjectUnits()
        {
            var doc = SelroLia.Application.NewDocument();
            doc.ActivePage.Properties.Paper.Measure = SelroLia.Configuration.Units.Centimeter;
            doc.ActivePage.Scale = 2;
            var layer = new Layer(doc) { Name = "parts" };
            // Only this rectangle is on the "parts" layer; the next one stays on the document's
            // default layer.
            Sketch.Polygon(doc, 0, 0, 20, 0, 20, 10, 0, 10).Layer = layer;
            Sketch.Polygon(doc, 50, 0, 60, 0, 60, 10, 50, 10);
            var path = Path.Combine(Path.GetTempPath(), "renvoro-cad-parts.grb");
            doc.SaveAs(path);
            try
            {
                // As the program's "parts from a CAD file" menu does.
                using (var importing = new AreasImporting("parts", "", "", Units.mm()))
                {
                    // Drawn in centimetres at scale 2: a 20 x 10 rectangle is 100 x 50 mm.
                    var part = Assert.Single(importing.ImportAreasAsParts(path));
                    Assert.Equal("100x50", part.GetSize().ToString());
                    Assert.Equal(5000, part.GetArea(), 6);
                    // The part remembers its drawing file and reports itself as updatable from it.
                    Assert.Equal(path, part.FilePath);
                    Assert.True(part.IsUpdatable());

                    // Sheets from the same file use the same layer filter, so again only the 100 x
                    // 50 rectangle comes back.
                    Assert.Equal(5000, Assert.Single(importing.ImportAreasAsSheets(path)).GetArea(), 6);
                }
                // An unknown layer name takes every area.
                using (var importing = new AreasImporting("none", Units.mm()))
                    Assert.Equal(2, importing.ImportAreasAsParts(path).Count);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnAreaWithAnOpenContourIsRefusedWithAMessage()
        {
            var doc = SelroLia.Application.NewDocument();
            var area = new Area(doc);
            var contour = area.AppendContour();
            // The three segments go (0,0) to (10,0) to (10,10) to (5,10) and never return to the
            // start, so this contour is open.
            new ContourSegment(contour, new LineGeometry(0, 0, 10, 0));
            new ContourSegment(contour, new LineGeometry(10, 0, 10, 10));
            new ContourSegment(contour, new LineGeometry(10, 10, 5, 10));
            // A lone straight segment gives no contour at all: the area is skipped without a message.
            var line = new Area(doc);
            new ContourSegment(line.AppendContour(), new LineGeometry(0, 20, 10, 20));

            using (var d = new Dialogs())
            {
                // Neither area becomes a part. The single message shown belongs to the open
                // contour alone, because the lone line is dropped silently.
                Assert.Empty(new Import(doc, Units.mm(), "", "", "").ImportAreasAsParts(new List<Area> { area, line }));
                Assert.Single(d.Shown);
            }
        }

        [Fact]
        public void UpdatingASheetFromADrawingThatCantBeOpenedGivesFalse()
        {
            var path = Path.Combine(Path.GetTempPath(), "renvoro-unreadable.drawing");
            // An empty file cannot be opened as a drawing, so UpdateSheet has to report false
            // rather than throw.
            File.WriteAllText(path, "");
            try
            {
                var sheet = new ContourSheet(Profile.CreateRectProfile(new Rect(0, 0, 100, 50))) { FilePath = path, HatchID = 1 };
                using (var updating = new ProfileUpdating(Units.mm()))
                    Assert.False(updating.UpdateSheet(sheet));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LinesAndTextsOfTheAuxLayersInsideAPartGoWithIt()
        {
            var doc = SelroLia.Application.NewDocument();
            var lines = new Layer(doc) { Name = "bends" };
            var texts = new Layer(doc) { Name = "notes" };
            Sketch.Polygon(doc, 0, 0, 100, 0, 100, 50, 0, 50);
            // Builds a horizontal line at y = 25 on the given layer; the part spans 0 to 100 by 0
            // to 50.
            Outline Line(double x1, double x2, Layer layer) =>
                new SegmentOutline(doc, new FreeNode(doc, x1, 25), new FreeNode(doc, x2, 25)) { Layer = layer };
            var bend = Line(10, 90, lines);
            // This line reaches x = 190, past the part's right edge, so it is not taken even
            // though it lies on the "bends" layer.
            Line(10, 190, lines);
            // This line lies inside the part but on the default layer, so it is not taken.
            Line(20, 80, doc.DefaultLayer);
            new LineText(doc) { TextValue = "A", X = 40, Y = 10, Layer = texts };
            // Text "B" has no layer set, so only "A" on the "notes" layer goes with the part.
            new LineText(doc) { TextValue = "B", X = 40, Y = 30 };

            // With no list given, the import takes the document's areas, and here the only area is
            // the 100 x 50 rectangle.
            var part = Assert.Single(new Import(doc, Units.mm(), "", "bends", "notes").ImportAreasAsParts());

            var aux = (SegmentAuxLine)Assert.Single(part.AuxLines);
            // The aux line keeps the id of the drawn line it came from, and its ends keep their
            // drawing coordinates.
            Assert.Equal((uint)bend.ObjectId, aux.TfId);
            Assert.Equal("(10;25)-(90;25)", aux.Begin + "-" + aux.End);
            Assert.Equal("A", ((LineAuxText)Assert.Single(part.AuxTexts)).TextValue);
        }
    }
}
