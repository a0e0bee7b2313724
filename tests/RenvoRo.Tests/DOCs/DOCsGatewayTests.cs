/*
 * Tests DOCsGateway against the in-memory Server by filling it anew in each test. NewServerProject
 * clears the server and adds two units, a material and a nesting project before connecting the
 * gateway. Semi and Blank then add parts and sheets both to that project's lists and to the
 * server's object set. Load fills a fresh Project tied to the server project's Guid and asserts
 * that no dialog appeared. Calculate invokes a non-public static calculation method by reflection,
 * so a load can be followed by a save of real results.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using RenvoRo.Tests.UI;
using SelroLia.DOCs.Model;
using SelroLia.DOCs.Model.Classes;
using SelroLia.DOCs.Model.References.Files;
using SelroLia.DOCs.Model.References.Nesting;
using SelroLia.DOCs.Model.References.Units;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.DOCs;
using Xunit;
using Application = SelroLia.Application;

namespace RenvoRo.Tests.DOCs
{
    /// <summary>The gateway on the in-memory PLM server; every test fills the server anew.</summary>
    public class DOCsGatewayTests
    {
        /// <summary>
        /// A static singleton, so its connection state carries over between tests until
        /// NewServerProject reconnects it.
        /// </summary>
        static DOCsGateway Gateway => DOCsGateway.Instance;
        /// <summary>
        /// These fields are set by NewServerProject and read by Semi, Blank and Load, so every test
        /// must call NewServerProject first.
        /// </summary>
        NestingProjectObject _server;
        ProjectMaterialObject _steel;
        Unit _mm, _mm2;

        /// <summary>
        /// Adds the unit to the server's object set so the gateway can find it; the ClassObject
        /// carries the unit type key.
        /// </summary>
        Unit AddUnit(string name, Guid type)
        {
            var unit = new Unit { Name = name, InternationalName = name, Class = new ClassObject(type) };
            Server.Objects.Add(unit);
            return unit;
        }

        /// <summary>
        /// Order matters here. The server is cleared and put online, and the host connection is
        /// dropped so that Connect opens its own. Units, material and project are added before
        /// Connect, so the gateway sees the filled server. areaUnit chooses whether MinScrapSize is
        /// given in mm² or in mm.
        /// </summary>
        NestingProjectObject NewServerProject(ProjectNestingType type, double minScrap, bool areaUnit)
        {
            Server.Objects.Clear();
            Server.Online = true;
            ServerGateway.Connection = null;
            _mm = AddUnit("mm", UnitTypes.Keys.Length);
            _mm2 = AddUnit("mm²", UnitTypes.Keys.Area);
            _steel = new ProjectMaterialObject { Name = "steel" };
            _server = new NestingProjectObject { Name = "order 7", NestingType = (int)type, ScrapSizeUnit = areaUnit ? _mm2 : _mm, MinScrapSize = minScrap };
            _server.Materials.Add(_steel);
            Server.Objects.Add(_steel);
            Server.Objects.Add(_server);
            Assert.True(Gateway.Connect());
            return _server;
        }

        SemiproductObject Semi(string name, double width, double length, int count, FileObject file = null)
        {
            // A zero width and length together with a file means the shape comes from the file. A
            // zero width with a non-zero length means a linear part.
            var s = new SemiproductObject { Name = name, Denotation = name + "-D", Width = width, Length = length, AmountInProject = count, Material = _steel, File = file };
            _server.Semiproducts.Add(s);
            Server.Objects.Add(s);
            return s;
        }

        BlankObject Blank(string name, double width, double length, int count, FileObject file = null)
        {
            // A size unit is given only to blanks that carry a drawing.
            var b = new BlankObject { Name = name, Denotation = name + "-D", Article = "A-" + name, InventoryNumber = "N-" + name, Width = width, Length = length, Amount = count, Material = _steel, File = file, SizeUnit = file == null ? null : _mm };
            _server.Blanks.Add(b);
            Server.Objects.Add(b);
            return b;
        }

        Project Load(ProjectNestingType type)
        {
            var project = new Project(type, _server.SystemFields.Guid);
            // Dialogs records every message shown while it is open, and Load requires that there
            // were none.
            using (var d = new Dialogs())
            {
                Gateway.LoadDataFromDOCsProject(project);
                Assert.Empty(d.Shown);
            }
            return project;
        }

        static NestingResult Calculate(Project project, string method)
        {
            // Looks up the type "Extensions.Extension" in the assembly that holds ImportFromFile
            // and calls its non-public static method with the project. An exception inside the
            // method arrives wrapped in a TargetInvocationException.
            var extension = typeof(SelroLia.Nesting.CAD.ImportFromFile).Assembly.GetType("Extensions.Extension");
            return (NestingResult)extension.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { project });
        }

        /// <summary>A CAD drawing with one w x h rectangular area, stored in the server's file archive.</summary>
        static FileObject StoredDrawing(string name, double w, double h)
        {
            var folder = new FileReference(null).CreatePath(@"drawings");
            // ActiveDocument is set back to its value from before NewDocument, so the new drawing
            // does not stay active.
            var previous = Application.ActiveDocument;
            var doc = Application.NewDocument();
            Application.ActiveDocument = previous;
            var contour = new Area(doc).AppendContour();
            // Four line segments close the rectangle (0,0)→(w,0)→(w,h)→(0,h)→(0,0); for 80 by 30
            // that gives the 2400 area checked later.
            new ContourSegment(contour, new LineGeometry(0, 0, w, 0));
            new ContourSegment(contour, new LineGeometry(w, 0, w, h));
            new ContourSegment(contour, new LineGeometry(w, h, 0, h));
            new ContourSegment(contour, new LineGeometry(0, h, 0, 0));
            var path = Path.Combine(folder.LocalPath, name);
            doc.SaveAs(path);
            // Registers the saved drawing in the file archive under the drawings folder and
            // returns the archive's file object.
            return new FileReference(null).AddFile(path, folder);
        }

        [Fact]
        public void ConnectTakesTheHostsConnectionOrOpensOneAndDisconnectClosesIt()
        {
            NewServerProject(ProjectNestingType.GuillotineCutting, 0, false);
            Assert.True(SelroLia.DOCs.Nesting.PluginLibrary.Registered);
            var own = Gateway.Connection;
            Assert.True(own.IsConnected);
            // Disconnect closes the connection the gateway opened itself.
            Gateway.Disconnect();
            Assert.False(own.IsConnected);

            ServerGateway.Connection = ServerConnection.Open(false, null);
            Assert.True(Gateway.Connect());
            // A connection supplied by the host is used as the very same instance.
            Assert.Same(ServerGateway.Connection, Gateway.Connection);

            ServerGateway.Connection = null;
            Server.Online = false;
            // With no host connection and the server offline, Connect fails instead of throwing;
            // Online is set back afterwards.
            Assert.False(Gateway.Connect());
            Server.Online = true;
        }

        [Fact]
        public void AGuillotineProjectGetsItsPartsAndSheetsFromTheServer()
        {
            // The minimum scrap of 5000 is given in mm² and arrives unchanged as
            // MinBusinessWasteSize.
            NewServerProject(ProjectNestingType.GuillotineCutting, 5000, true);
            Semi("shelf", 300, 500, 4);
            Blank("sheet", 1000, 2000, 2);
            var project = Load(ProjectNestingType.GuillotineCutting);

            Assert.Equal("order 7", project.Name);
            Assert.Equal("mm", project.Settings.UnitNotation);
            var part = Assert.Single(project.Parts);
            Assert.Equal(("shelf", "shelf-D", "steel", 4), (part.Name, part.Notation, part.MaterialType, part.Count));
            Assert.Equal((300.0, 500.0), (part.GetSize().Width, part.GetSize().Height));
            var sheet = Assert.IsType<RectangularSheet>(Assert.Single(project.Sheets));
            Assert.Equal(("sheet", "sheet-D", "steel", 2, 1000.0, 2000.0), (sheet.Name, sheet.Notation, sheet.MaterialType, sheet.Count, sheet.Width, sheet.Length));
            Assert.Equal(5000, project.GuillotineParams.MinBusinessWasteSize);
        }

        [Fact]
        public void ALinearProjectFromTheServerCutsItsPartsFromTheServersBars()
        {
            NewServerProject(ProjectNestingType.LinearCutting, 0, false);
            // A width of 0 makes both the semiproduct and the blank linear.
            Semi("rod", 0, 400, 5);
            Blank("bar", 0, 1000, 3);
            var project = Load(ProjectNestingType.LinearCutting);

            var part = Assert.Single(project.Parts);
            Assert.True(part.IsLinearPart);
            Assert.Equal((400.0, 5), (part.GetLinearPartSize(), part.Count));
            var bar = Assert.Single(project.Sheets);
            Assert.Equal(("bar", 3, 1000.0), (bar.Name, bar.Count, bar.GetLinearSheetSize()));
            using (new Dialogs())
                Assert.Equal(5, Calculate(project, "CalculateForLinearTyp").TotalPlacedParts);
        }

        [Fact]
        public void AFigureProjectImportsDrawingsAndProfilesAndBuildsTheRestFromSizes()
        {
            NewServerProject(ProjectNestingType.FigureCutting, 700, false);
            var folder = new FileReference(null).CreatePath("profiles");
            var xml = Path.Combine(folder.LocalPath, "disc.xml");
            Assert.True(Data.ProjectFileTests.FigureWithArcAndHole().SaveToFile(xml));
            Semi("plate", 0, 0, 2, StoredDrawing("plate.grb", 80, 30));
            Semi("disc", 0, 0, 3, new FileReference(null).AddFile(xml, folder));
            Semi("pad", 20, 10, 6);
            // A semiproduct whose drawing is a .dxf file yields no part, and no dialog is shown
            // either.
            Semi("unknown", 0, 0, 1, StoredDrawing("plate.dxf", 5, 5));
            // A blank with a drawing becomes a ContourSheet with the drawing's 400 × 300 area. The
            // sizeless-file semiproducts get their shapes from their files, and "pad" is built
            // from its sizes.
            Blank("scrap", 0, 0, 1, StoredDrawing("scrap.grb", 400, 300));
            Blank("sheet", 1000, 500, 2);
            var project = Load(ProjectNestingType.FigureCutting);

            // Parts keep the order in which they were added, without the skipped one.
            Assert.Equal(new[] { "plate", "disc", "pad" }, project.Parts.Select(p => p.Name));
            Assert.Equal(new[] { 2, 3, 6 }, project.Parts.Select(p => p.Count));
            Assert.All(project.Parts, p => Assert.Equal("steel", p.MaterialType));
            Assert.Equal(80 * 30, project.Parts[0].GetArea(), 6);
            Assert.True(Profile.CompareProfiles(Data.ProjectFileTests.FigureWithArcAndHole(), project.Parts[1].GetOriginalProfile(), 1e-9));
            Assert.Equal((20.0, 10.0), (project.Parts[2].GetSize().Width, project.Parts[2].GetSize().Height));
            Assert.Equal(new[] { "scrap", "sheet" }, project.Sheets.Select(s => s.Name));
            Assert.IsType<ContourSheet>(project.Sheets[0]);
            Assert.Equal(400 * 300, project.Sheets[0].GetArea(), 6);
            Assert.Equal(1000 * 500, project.Sheets[1].GetArea(), 6);
            Assert.Equal(700, project.FigureParams.RestMinimalArea);
        }

        [Fact]
        public void AnInvalidServerProjectIsReportedAndLeavesTheProjectUnfilled()
        {
            NewServerProject(ProjectNestingType.GuillotineCutting, 0, false);
            var shelf = Semi("shelf", 300, 500, 4);
            // A semiproduct without a material makes the load show a message naming it and leaves
            // the project without parts.
            shelf.Material = null;
            var project = new Project(ProjectNestingType.GuillotineCutting, _server.SystemFields.Guid);
            using (var d = new Dialogs())
            {
                Gateway.LoadDataFromDOCsProject(project);
                Assert.Contains(d.Shown, s => s.Contains("shelf"));
            }
            Assert.Empty(project.Parts);

            // A blank without a material is refused the same way.
            shelf.Material = _steel;
            // On the second load the shelf is valid again but the blank is not. The parts stay
            // empty, so the whole load is refused, not just the sheet.
            Blank("sheet", 1000, 1000, 1).Material = null;
            using (var d = new Dialogs())
            {
                Gateway.LoadDataFromDOCsProject(project);
                Assert.Contains(d.Shown, s => s.Contains("sheet"));
            }
            Assert.Empty(project.Parts);
        }

        [Fact]
        public void SavingAResultWritesLayoutSchemesAndScrapsAndASecondSaveReplacesThem()
        {
            // The minimum scrap is 10000 in mm, and only rests of area 10000 or more are expected
            // to become scraps.
            NewServerProject(ProjectNestingType.GuillotineCutting, 10000, false);
            var shelf = Semi("shelf", 300, 500, 5);
            var door = Semi("door", 400, 800, 1);
            Blank("sheet", 1000, 1000, 2);
            var project = Load(ProjectNestingType.GuillotineCutting);
            using (new Dialogs())
                Calculate(project, "CalculateForGuillotineTyp");
            var result = project.Results[0];

            // The save runs twice. Each run checks what was stored on the server and returns those
            // objects, so the test can confirm that the second save removed the first one's
            // objects.
            Func<object[]> save = () =>
            {
                using (var d = new Dialogs())
                {
                    Gateway.SaveProject(project);
                    Assert.Empty(d.Shown);
                }
                var schemes = _server.LayoutSchemes.OfType<LayoutSchemeObject>().ToList();
                var scraps = _server.Scraps.OfType<ScrapObject>().ToList();
                // Each layout gets one blank instance named "sheet #" plus its sheet index.
                Assert.Equal(result.Layouts.Count, schemes.Select(s => s.BlankInstance).Distinct().Count());
                foreach (var layout in result.Layouts)
                {
                    var instance = schemes.Select(s => s.BlankInstance).Distinct().Single(i => i.Name == "sheet #" + layout.SheetIndex);
                    // The instance copies the blank's article, denotation and inventory number,
                    // and takes the layout's KIM as its CUM.
                    Assert.Equal(("A-sheet", "sheet-D", "N-sheet", layout.KIM), (instance.Article, instance.Denotation, instance.InventoryNumber, instance.CUM));
                    Assert.Same(_steel, instance.Material);
                    foreach (var sp in new[] { shelf, door })
                        Assert.Equal(layout.PartPositions.Count(p => p.Part.Name == sp.Name),
                            schemes.Where(s => s.BlankInstance == instance && s.Semiproduct == sp).Sum(s => s.Amount));
                    var rests = layout.Rests.Where(r => r.Rectangle.Area >= 10000).ToList();
                    // The areas of the qualifying rests, sorted, must equal the areas of that
                    // instance's scraps, sorted.
                    Assert.Equal(rests.Select(r => r.Rectangle.Area).OrderBy(a => a), scraps.Where(s => s.BlankInstance == instance).Select(s => s.Area).OrderBy(a => a));
                }
                Assert.NotEmpty(scraps);
                // Every scrap carries the name shown, mm² as its area unit and mm as its linear
                // unit.
                Assert.All(scraps, s => Assert.Equal(("ДО-sheet", _mm2, _mm), (s.Name, s.AreaUnit, s.LinearSizeUnit)));
                Assert.Equal(result.TotalPlacedParts, schemes.Sum(s => s.Amount));
                Assert.NotNull(_server.NestingChart);
                // The server project's file holds the saved project, and reloading it gives the
                // same number of layouts.
                using (var file = File.OpenRead(_server.File.LocalPath))
                    Assert.Equal(result.Layouts.Count, Project.Load(file).Results[0].Layouts.Count);
                var stored = schemes.Cast<ReferenceObject>().Concat(scraps).Concat(schemes.Select(s => s.BlankInstance)).Distinct().ToArray();
                Assert.All(stored, o => Assert.Contains(o, Server.Objects));
                return stored;
            };
            var first = save();
            var second = save();
            // After the second save none of the first save's objects remain on the server, and the
            // second save stores as many as the first.
            Assert.All(first, o => Assert.DoesNotContain(o, Server.Objects));
            Assert.Equal(first.Length, second.Length);
        }

        [Fact]
        public void AFigureResultSavesItsRestsAsProfileFilesAndLayoutsCalculatedWithoutRests()
        {
            NewServerProject(ProjectNestingType.FigureCutting, 1000, false);
            Semi("pad", 100, 50, 3);
            Blank("sheet", 400, 300, 2);
            var project = Load(ProjectNestingType.FigureCutting);
            var sheet = project.Sheets[0];
            int part = project.Parts[0].ID;
            // This rest spans 100..400 by 0..300, so it is 300 × 300 = 90000, the area it is
            // given. The second rest has area 100, is below the 1000 minimum and is not reusable,
            // so it is expected to produce no scrap.
            var rest = Profile.CreateRectProfile(new Rect(100, 0, 400, 300));
            var withRests = new SheetLayout(sheet.ID, 0, sheet.GetBoundingRectangle(), sheet.GetArea(), "steel")
            {
                FigureRests = new System.Collections.Generic.List<SheetFigureRest> { new SheetFigureRest(rest, 90000, "steel", true), new SheetFigureRest(Profile.CreateRectProfile(10, 10), 100, "steel", false) }
            };
            withRests.AddFigurePart(part, 0, new Point(0, 0), false, 0, false);
            // Two copies go on sheet 0 and one on sheet 1, which gives the schemes ("sheet #0", 2)
            // and ("sheet #1", 1). The second layout has no FigureRests at all.
            withRests.AddFigurePart(part, 1, new Point(0, 50), false, 0, false);
            var noRests = new SheetLayout(sheet.ID, 1, sheet.GetBoundingRectangle(), sheet.GetArea(), "steel");
            noRests.AddFigurePart(part, 2, new Point(0, 0), false, 0, false);
            project.SetResult(new NestingResult(3, 0, 2, 0, 0, new System.Collections.Generic.List<SheetLayout> { withRests, noRests }, 0));

            using (var d = new Dialogs())
            {
                Gateway.SaveProject(project);
                Assert.Empty(d.Shown);
            }
            var schemes = _server.LayoutSchemes.OfType<LayoutSchemeObject>().OrderBy(s => s.Name).ToList();
            Assert.Equal(new[] { ("sheet #0", 2), ("sheet #1", 1) }, schemes.Select(s => (s.BlankInstance.Name, s.Amount)));
            var scrap = Assert.Single(_server.Scraps.OfType<ScrapObject>());
            Assert.Equal((90000.0, 300.0, 300.0, true), (scrap.Area, scrap.Width, scrap.Length, scrap.Reusable));
            // The scrap's file must contain the rest's profile, compared point by point within
            // 1e-9.
            Assert.True(Profile.CompareProfiles(rest, Profile.LoadFromFile(scrap.File.LocalPath), 1e-9));
        }

        [Fact]
        public void AProjectFileWithADOCsGuidOpensFromTheFileWhenDOCsIsNotInstalled()
        {
            // The test environment runs with DOCs disabled.
            Assert.False(DOCsGateway.DOCsEnable);
            NewServerProject(ProjectNestingType.GuillotineCutting, 0, false);
            Semi("server part", 300, 500, 4);
            // The file carries the server project's Guid, but its own name and part differ from
            // what the server holds.
            var project = new Project(ProjectNestingType.GuillotineCutting, _server.SystemFields.Guid) { Name = "from file" };
            project.AddPart(PartDefinition.CreateRectangularPart("file part", 30, 50, 2));
            var path = Path.Combine(Server.FilesFolder, "docs.renvoro");
            Directory.CreateDirectory(Server.FilesFolder);
            Assert.True(project.SaveToFile(path));

            using (var form = Ui.ShowProjectForm())
            using (var d = new Dialogs())
            {
                Assert.True(form.OpenFile(path));
                Assert.Empty(d.Shown);
                // Reads the form's private field by name to get the project it opened.
                var opened = Ui.Get<Project>(form, "_currentProject");
                Assert.Equal(_server.SystemFields.Guid, opened.DOCsProjectGuid);
                Assert.Equal("from file", opened.Name);
                // Only the file's part is present, so the server's "server part" was not loaded.
                Assert.Equal(new[] { "file part" }, opened.Parts.Select(p => p.Name));
            }
        }
    }
}
