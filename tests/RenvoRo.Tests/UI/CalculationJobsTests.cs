/*
 * Drives the main ProjectForm and its LayoutView through reflection: Ui helpers click handlers by
 * name, read private fields and call protected mouse and key overrides, while Dialogs catches
 * message boxes. Calculated opens a form, optionally starts a new project kind, fills the project,
 * starts the calculation and pumps messages until the worker and progress window are done. Tests
 * then read the result grids and the project's layouts. ToView and ToModel convert between model
 * coordinates and view pixels through the view model's private matrix, so drags and clicks land on
 * chosen parts and rests.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenvoRo.LayoutControl;
using SelroLia.Nesting.Data;
using Xunit;
using Point = SelroLia.Nesting.Data.Point;
using ViewPoint = System.Drawing.Point;

namespace RenvoRo.Tests.UI
{
    /// <summary>
    /// Calculation from the main window, the result grids and the layout view's tools.
    /// </summary>
    public class CalculationJobsTests
    {
        static string Res(string name)
        {
            // Comparing with the program's own resource strings keeps the assertions independent
            // of the language in use.
            return (string)typeof(ProjectForm).Assembly.GetType("RenvoRo.Properties.Resources")
                .GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>
        /// Pumps messages until done. Mono raises no Idle inside DoEvents, so the Dialogs' answer
        /// is given from a timer, which a message box's own loop still serves.
        /// </summary>
        static void PumpUntil(Func<bool> done, Dialogs dialogs = null)
        {
            // Sets a deadline of 60 seconds, after which the assertion fails with "timed out".
            var end = DateTime.Now.AddSeconds(60);
            // The timer runs only when a Dialogs instance is given. Every 50 ms it calls that
            // instance's OnIdle, which answers any open message box.
            using (var timer = new Timer { Interval = 50, Enabled = dialogs != null })
            {
                timer.Tick += (s, e) => Ui.Call(dialogs, "OnIdle", s, e);
                while (!done())
                {
                    Assert.True(DateTime.Now < end, "timed out");
                    Application.DoEvents();
                    // The short sleep keeps the loop from spinning while the worker runs.
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Reads the form's current project afresh on each call.
        /// </summary>
        static Project Project(ProjectForm form) => Ui.Get<Project>(form, "_currentProject");

        static DataGridView Grid(ProjectForm form, string name) => Ui.Get<DataGridView>(form, name);

        /// <summary>Opens the main window on a new project of the given kind, fills it and calculates.</summary>
        static ProjectForm Calculated(string newHandler, Action<Project> fill)
        {
            var form = Ui.ShowProjectForm();
            // A null handler keeps the project the form opened with, which the figure tests use
            // for figure cutting.
            if (newHandler != null)
                Ui.Click(form, newHandler);
            Ui.Get<TabControl>(form, "TabControl").SelectedIndex = 3;
            fill(Project(form));
            Ui.Click(form, "calculateBtn_Click");
            // Both the worker flag and the progress window must be cleared. The extra DoEvents
            // then lets updates queued by the end of the run reach the grids and view.
            PumpUntil(() => !Ui.Get<bool>(form, "_calcInProgress") && Ui.Get<ProgressForm>(form, "_progressForm") == null);
            Application.DoEvents();
            return form;
        }

        static LayoutView View(ProjectForm form) => Ui.Get<LayoutView>(form, "layoutView");

        static object Model(LayoutView view) => Ui.Get<object>(view, "_modelView");

        static ViewPoint ToView(LayoutView view, Point p)
        {
            var pts = new[] { new System.Drawing.PointF((float)p.X, (float)p.Y) };
            // Applies the model-to-view matrix and rounds to whole pixels, so a round trip through
            // ToModel can be off by up to half a pixel; the tests allow for that with tolerances.
            Ui.Get<Matrix>(Model(view), "_modelViewMatrix").TransformPoints(pts);
            return ViewPoint.Round(pts[0]);
        }

        static Point ToModel(LayoutView view, ViewPoint p) => (Point)Ui.Call(Model(view), "ViewPointToModelPoint", p);

        static ViewPoint Centre(LayoutView view, PartPosition pos)
        {
            // Uses the profile as the view draws it, so a click at its bounding-box centre hits
            // the placed part.
            return ToView(view, ((Profile)Ui.Call(Model(view), "GetVisibleProfile", pos)).GetBoundingRectangle().Center);
        }

        /// <summary>The first point of the view (on a 4-pixel grid) that passes the test.</summary>
        static ViewPoint Find(LayoutView view, Func<ViewPoint, bool> test)
        {
            // Scans row by row on a 4-pixel grid, starting 40 pixels down, and returns the first
            // hit in reading order.
            for (int y = 40; y < view.Height; y += 4)
                for (int x = 0; x < view.Width; x += 4)
                    if (test(new ViewPoint(x, y)))
                        return new ViewPoint(x, y);
            // Thrown when no point passes, so a test fails with a clear message instead of
            // clicking in the wrong place.
            throw new Xunit.Sdk.XunitException("nothing found in the view");
        }

        static ViewPoint FigureRestPoint(LayoutView view) => Find(view, p => Ui.Call(Model(view), "FindSheetFigureRest", p) != null);

        /// <summary>Clicks a button of the view's tool strip.</summary>
        static void Press(LayoutView view, string button) => Ui.Get<ToolStripButton>(Ui.Get<LayoutToolStrip>(view, "_myStrip"), button).PerformClick();

        static void Mouse(LayoutView view, string evt, MouseButtons button, ViewPoint at, int clicks = 1, int delta = 0)
        {
            // Calls the view's protected OnMouse override of that name. The click count and wheel
            // delta pass straight through, and 120 is one wheel notch.
            Ui.Call(view, "OnMouse" + evt, new MouseEventArgs(button, clicks, at.X, at.Y, delta));
        }

        static void Drag(LayoutView view, MouseButtons button, ViewPoint from, ViewPoint to)
        {
            // A drag is a press, two moves (to the midpoint, then to the target) and a release at
            // the target.
            Mouse(view, "Down", button, from);
            Mouse(view, "Move", button, new ViewPoint((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(view, "Move", button, to);
            Mouse(view, "Up", button, to);
        }

        static void FigureParts(Project p)
        {
            // Three 40 x 30 plates on one 300 x 200 sheet, with rests calculated so that the rest
            // tools have something to work on.
            p.FigureParams.CalculateRests = true;
            p.AddPart(PartDefinition.CreateRectangularPart("plate", 40, 30, 3));
            p.AddSheet(new RectangularSheet(300, 200));
        }

        [Theory]
        [InlineData("newLinearTypeItem_Click")]
        [InlineData("newGuillotineItem_Click")]
        public void CalculateAsksForPartsAndSheetsThenLaysOutLinearAndGuillotineProjects(string newHandler)
        {
            using (var form = Ui.ShowProjectForm())
            using (var d = new Dialogs())
            {
                Ui.Click(form, newHandler);
                var project = Project(form);
                // The first click finds no parts and the second finds no sheets. Each shows a
                // message, and only the third calculates.
                Ui.Click(form, "calculateBtn_Click");
                project.AddPart(project.IsLinearType() ? PartDefinition.CreateLinearPart("bar", 700, 3) : PartDefinition.CreateRectangularPart("plate", 600, 400, 3));
                Ui.Click(form, "calculateBtn_Click");
                // A 700 bar leaves 300, too short for a second bar, and a 600 x 400 plate on a
                // 1000 x 500 sheet fits only once either way. So each of the 3 pieces takes its
                // own bar or sheet, giving 3 layouts.
                project.AddSheet(project.IsLinearType() ? RectangularSheet.CreateLinearSheet(1000) : new RectangularSheet(1000, 500)).Count = 3;
                Ui.Click(form, "calculateBtn_Click");
                Application.DoEvents();

                // The shown text is cut after its first ": " before being compared with the bare
                // resource message.
                Assert.Equal(new[] { Res("Str_MissingDetailsErr"), Res("Str_MissingBilletsErr") }, d.Shown.Select(s => s.Substring(s.IndexOf(": ") + 2)));
                Assert.Equal(3, project.Results.Single().Layouts.Count);
                Assert.Equal(1, Grid(form, "gridUsedMaterials").Rows.Count);
            }
        }

        [Fact]
        public void FigureCalculateRunsOnTheWorkerBehindAProgressWindowAndShowsTheResult()
        {
            using (var form = Ui.ShowProjectForm())
            {
                FigureParts(Project(form));
                Ui.Click(form, "calculateBtn_Click");
                var progress = Ui.Get<ProgressForm>(form, "_progressForm");
                // While the figure worker runs, the progress window is up and the main form is
                // disabled.
                Assert.True(progress.Visible);
                Assert.False(form.Enabled);

                PumpUntil(() => Ui.Get<ProgressForm>(form, "_progressForm") == null);
                Assert.True(form.Enabled);
                Assert.Equal(3, Project(form).Results.Single().Layouts.Single().PartPositions.Count);
                Assert.Equal(1, Grid(form, "gridUsedMaterials").Rows.Count);
            }
        }

        [Fact]
        public void StopEndsAFigureRunAsCancelledAndLeavesNoResult()
        {
            using (var form = Ui.ShowProjectForm())
            using (var d = new Dialogs())
            {
                FigureParts(Project(form));
                // 10000 parts on 200 sheets keep the run going long enough to stop it.
                Project(form).Parts.Single().Count = 10000;
                Project(form).Sheets.Single().Count = 200;
                Ui.Click(form, "calculateBtn_Click");
                var progress = Ui.Get<ProgressForm>(form, "_progressForm");
                Ui.Click(progress, "ButtonStopCalc_Click");
                // The Dialogs instance is passed in, so the timer answers the message box that
                // ends the run.
                PumpUntil(() => d.Shown.Count > 0, d);

                Assert.Equal("Cancelled", Ui.Get<object>(progress, "_taskState").ToString());
                Assert.False(Project(form).HasResult());
                Assert.True(form.Enabled);
                Assert.Contains(Res("Str_NoResultMessage"), d.Shown.Single());
            }
        }

        [Fact]
        public void TheResultGridsFollowTheSelectedMaterialLayoutAndPart()
        {
            using (var form = Calculated("newGuillotineItem_Click", p =>
            {
                p.AddPart(new PartDefinition(Profile.CreateRectProfile(new Rect(600, 400)), PartColor.Red()) { Name = "deck", MaterialType = "steel", Count = 2 });
                p.AddPart(new PartDefinition(Profile.CreateRectProfile(new Rect(100, 100)), PartColor.Red()) { Name = "tile", MaterialType = "wood", Count = 3 });
                p.AddPart(new PartDefinition(Profile.CreateRectProfile(new Rect(50, 50)), PartColor.Red()) { Name = "chip", MaterialType = "wood", Count = 1 });
                p.AddSheet(new RectangularSheet(1000, 500) { MaterialType = "steel", Count = 2 });
                p.AddSheet(new RectangularSheet(1000, 500) { MaterialType = "wood" });
            }))
            {
                var materials = Grid(form, "gridUsedMaterials");
                var layouts = Grid(form, "gridViewLayouts");
                var parts = Grid(form, "gridPartsOnLayouts");
                Func<DataGridView, string, int, string> cell = (g, column, row) => g.Rows[row].Cells[column].FormattedValue.ToString();
                // Clears the selection first, so only the chosen row is selected.
                Action<DataGridView, int> select = (g, row) => { g.ClearSelection(); g.Rows[row].Selected = true; };

                select(materials, Enumerable.Range(0, 2).Single(r => cell(materials, "Name", r) == "wood"));
                Assert.Equal(1, layouts.Rows.Count);
                // The rows are sorted before comparing, so the grid's own order does not matter:
                // "tile 3" sorts before "chip 1" in descending order.
                Assert.Equal(new[] { "tile 3", "chip 1" }, Enumerable.Range(0, parts.Rows.Count).Select(r => cell(parts, "Name", r) + " " + cell(parts, "Count", r)).OrderByDescending(x => x));

                select(parts, Enumerable.Range(0, 2).Single(r => cell(parts, "Name", r) == "chip"));
                // Selecting a part row highlights that part's id in the view model, read here from
                // the auto-property's backing field.
                Assert.Equal(Project(form).Parts.Single(x => x.Name == "chip").ID, Ui.Get<object>(Model(View(form)), "<HighlightedPartID>k__BackingField"));

                select(materials, Enumerable.Range(0, 2).Single(r => cell(materials, "Name", r) == "steel"));
                // A 600 x 400 deck fits only once on a 1000 x 500 sheet, so the two decks need the
                // two steel sheets.
                Assert.Equal(2, layouts.Rows.Count);
                // Without clearing first, both steel layouts end up selected. The parts grid then
                // sums them to "deck 2", and the view draws both sheets.
                layouts.Rows[1].Selected = true;
                Assert.Equal("deck 2", cell(parts, "Name", 0) + " " + cell(parts, "Count", 0));
                Assert.Equal(2, Ui.Get<System.Collections.IList>(Model(View(form)), "_sheetPlacements").Count);
            }
        }

        [Fact]
        public void TheWheelZoomsAboutThePointerAndTheMiddleButtonPans()
        {
            using (var form = Calculated(null, FigureParts))
            {
                var view = View(form);
                var at = new ViewPoint(200, 300);
                var under = ToModel(view, at);
                Func<float> scale = () => Ui.Get<Matrix>(Model(view), "_modelViewMatrix").Elements[0];
                var before = scale();
                Mouse(view, "Wheel", MouseButtons.None, at, 0, 120);
                // One notch of 120 scales by 0.999^120 ≈ 0.887, and the model point under the
                // pointer stays where it was.
                Assert.Equal(Math.Pow(0.999, 120), scale() / before, 3);
                Assert.True(Point.AreNear(under, ToModel(view, at), 1e-3));
                // ReverseWheel is a global setting, so it is put back in finally. The same notch
                // in reverse undoes the first zoom and brings the ratio back to 1.
                SelroLia.Application.Settings.Control.ReverseWheel = true;
                try { Mouse(view, "Wheel", MouseButtons.None, at, 0, 120); }
                finally { SelroLia.Application.Settings.Control.ReverseWheel = false; }
                Assert.Equal(1, scale() / before, 3);

                // A middle-button drag pans, so the model point first under (200, 300) ends up
                // under (260, 250).
                Drag(view, MouseButtons.Middle, at, new ViewPoint(260, 250));
                Assert.True(Point.AreNear(under, ToModel(view, new ViewPoint(260, 250)), 1e-3));
            }
        }

        [Fact]
        public void DroppingAGuillotinePartOnARestOfAnotherSheetMovesItThereAndUpdatesTheKim()
        {
            using (var form = Calculated("newGuillotineItem_Click", p =>
            {
                p.AddPart(PartDefinition.CreateRectangularPart("big", 60, 60, 2));
                p.AddPart(PartDefinition.CreateRectangularPart("small", 30, 30, 1));
                // Two 60 x 60 parts cannot share a 100 x 100 sheet, so each sheet gets one, and
                // the 30 x 30 part joins one of them.
                p.AddSheet(new RectangularSheet(100, 100)).Count = 2;
            }))
            {
                var view = View(form);
                var grid = Grid(form, "gridViewLayouts");
                // Selecting all layouts puts both sheets in the view, so a part can be dragged
                // from one sheet to the other.
                grid.SelectAll();
                var layouts = Project(form).Results[0].Layouts;
                var from = layouts.Single(l => l.PartPositions.Count == 2);
                var to = layouts.Single(l => l != from);
                var part = from.PartPositions.Single(x => x.Part.Name == "small");
                var rest = to.Rests.First(r => r.Rectangle.Width >= 30 && r.Rectangle.Height >= 30);
                var kim = to.KIM;

                // The drop point is the first pixel where the view model finds that very rest
                // object.
                Drag(view, MouseButtons.Left, Centre(view, part), Find(view, p => Ui.Call(Model(view), "FindGuillotineRest", p) == rest));

                Assert.Single(from.PartPositions);
                Assert.True(rest.Rectangle.Contains(to.PartPositions.Single(x => x.Part.Name == "small").GetBoundingRect()));
                Assert.DoesNotContain(rest, to.Rests);
                Assert.True(to.KIM > kim);
                var shown = grid.Rows.Cast<DataGridViewRow>().Select(r => (double)r.Cells["KIM"].Value);
                // The grid's KIM column must match the layouts' new KIM values; both are sorted
                // because the row order is not fixed.
                Assert.Equal(layouts.Select(l => l.KIM).OrderBy(k => k), shown.OrderBy(k => k));
            }
        }

        [Fact]
        public void AMovedStockCopyStaysForStockAndItsOrdinaryTwinStays()
        {
            using (var form = Calculated("newGuillotineItem_Click", p =>
            {
                p.AddPart(PartDefinition.CreateRectangularPart("big", 60, 60, 2));
                var small = PartDefinition.CreateRectangularPart("small", 30, 30, 1);
                // One of the two small copies is for stock, so the sheet with a big part holds
                // three positions.
                small.CountToStock = 1;
                p.AddPart(small);
                p.AddSheet(new RectangularSheet(100, 100)).Count = 2;
            }))
            {
                var view = View(form);
                Grid(form, "gridViewLayouts").SelectAll();
                var layouts = Project(form).Results[0].Layouts;
                var from = layouts.Single(l => l.PartPositions.Count == 3);
                var to = layouts.Single(l => l != from);
                var stock = from.PartPositions.Single(x => x.Part.Name == "small" && x.PlacedInStock);
                var rest = to.Rests.First(r => r.Rectangle.Width >= 30 && r.Rectangle.Height >= 30);

                Drag(view, MouseButtons.Left, Centre(view, stock), Find(view, p => Ui.Call(Model(view), "FindGuillotineRest", p) == rest));

                // Only the flag of the copy that was dragged moves with it; the copy left behind
                // stays ordinary.
                Assert.False(from.PartPositions.Single(x => x.Part.Name == "small").PlacedInStock);
                Assert.True(to.PartPositions.Single(x => x.Part.Name == "small").PlacedInStock);
            }
        }

        [Fact]
        public void AFigurePartMovesWithinItsSheetOnlyOntoFreeSpaceAndTheWarningsFollow()
        {
            using (var form = Calculated(null, p =>
            {
                p.AddPart(PartDefinition.CreateRectangularPart("big", 200, 150, 2));
                p.AddPart(PartDefinition.CreateRectangularPart("small", 50, 40, 1));
                p.AddSheet(new RectangularSheet(300, 200)).Count = 2;
            }))
            {
                var view = View(form);
                var project = Project(form);
                Grid(form, "gridViewLayouts").SelectAll();
                var layout = project.Results[0].Layouts.Single(l => l.PartPositions.Count == 2);
                var other = project.Results[0].Layouts.Single(l => l != layout).PartPositions.Single();
                var small = layout.PartPositions.Single(x => x.Part.Name == "small");
                // A made-up intersection between the small and big parts raises the intersections
                // warning in the status strip.
                layout.Intersections.Add(new PartsIntersection(new List<Profile>(), small, layout.PartPositions.Single(x => x != small)));
                project.CheckForWarnings();
                Ui.Call(form, "SyncWarningLabels");
                var strip = Ui.Get<StatusStrip>(form, "mainStatusStrip");
                Assert.NotNull(strip.Items["Warning_IntersectionsDetected"]);
                var from = Centre(view, small);
                Func<double, double, ViewPoint> by = (x, y) => ToView(view, ToModel(view, from) + new Point(x, y));

                // These two drags leave the part where it was. The second aims 125 right of the
                // other sheet's lone part, and the check after it shows that a part does not leave
                // its own sheet. All three drags therefore start from the same centre.
                Drag(view, MouseButtons.Left, from, by(-50, 0));
                Drag(view, MouseButtons.Left, from, ToView(view, ToModel(view, Centre(view, other)) + new Point(125, 0)));
                Assert.Contains(small, layout.PartPositions);

                Drag(view, MouseButtons.Left, from, by(0, 100));
                // small keeps its position from before the move, so the part's new position must
                // be 100 higher in y within one unit. With the new position checked, the stale
                // intersection warning is gone.
                Assert.True(Point.AreNear(small.Position + new Point(0, 100), layout.PartPositions.Single(x => x.Part.Name == "small").Position, 1));
                Assert.Null(strip.Items["Warning_IntersectionsDetected"]);
            }
        }

        [Fact]
        public void HoveringTellsWhatIsUnderThePointer()
        {
            using (var form = Calculated(null, FigureParts))
            {
                var view = View(form);
                var layout = Project(form).Results[0].Layouts.Single();
                Func<string> tip = () => Ui.Get<ToolTip>(view, "_toolTip").GetToolTip(view);
                // The rest point is found while rests are hidden, which shows that the view model
                // finds figure rests even when they are not drawn.
                var restPoint = FigureRestPoint(view);

                Mouse(view, "Move", MouseButtons.None, Centre(view, layout.PartPositions[1]));
                Assert.Equal(layout.PartPositions[1].ToString(), tip());
                Mouse(view, "Move", MouseButtons.None, restPoint);
                // With rests hidden, hovering over a rest leaves the part's tip in place.
                Assert.Equal(layout.PartPositions[1].ToString(), tip());
                Press(view, "_showRests");
                Mouse(view, "Move", MouseButtons.None, restPoint);
                Assert.Equal(layout.FigureRests.Single().ToString(), tip());
            }
        }

        [Fact]
        public void ShowCutsAndShowRestsAddThemToTheDrawing()
        {
            using (var form = Calculated("newGuillotineItem_Click", FigureParts))
            {
                var view = View(form);
                // Renders the view to a bitmap and returns its bytes, so the pictures can be
                // compared byte by byte.
                Func<byte[]> picture = () =>
                {
                    using (var bmp = new System.Drawing.Bitmap(view.Width, view.Height))
                    using (var stream = new System.IO.MemoryStream())
                    {
                        view.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, view.Width, view.Height));
                        bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                        return stream.ToArray();
                    }
                };
                var plain = picture();
                Press(view, "_showCuts");
                var cuts = picture();
                Press(view, "_showRests");
                var rests = picture();
                Assert.NotEqual(plain, cuts);
                Assert.NotEqual(cuts, rests);
            }
        }

        [Fact]
        public void CutsAndPlacedRestCutPointsAreDrawnInTheirOwnColours()
        {
            Func<LayoutView, System.Drawing.Bitmap> picture = view =>
            {
                var bmp = new System.Drawing.Bitmap(view.Width, view.Height);
                view.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, view.Width, view.Height));
                return bmp;
            };
            // Reads where the first sheet is drawn in model coordinates, because cut and rest
            // coordinates are relative to their sheet.
            Func<LayoutView, Point> sheet = view => Ui.Get<Point>(Ui.Get<System.Collections.IList>(Model(view), "_sheetPlacements")[0], "_point");
            using (var form = Calculated("newGuillotineItem_Click", FigureParts))
            {
                var view = View(form);
                var cut = Project(form).Results[0].Layouts.Single().Cuts.First();
                var onCut = ToView(view, sheet(view) + new Point((cut.Start.X + cut.End.X) / 2, (cut.Start.Y + cut.End.Y) / 2));
                Press(view, "_showCuts");
                using (var bmp = picture(view))
                    Assert.Contains(System.Drawing.Color.LightBlue.ToArgb(), from dx in Enumerable.Range(-1, 3) from dy in Enumerable.Range(-1, 3) select bmp.GetPixel(onCut.X + dx, onCut.Y + dy).ToArgb());
            }
            using (var form = Calculated(null, FigureParts))
            {
                var view = View(form);
                // Both points lie at x = 200, above and below the 200-high sheet, so a line
                // between them crosses it entirely.
                var a = ToView(view, sheet(view) + new Point(200, -50));
                var b = ToView(view, sheet(view) + new Point(200, 250));
                Press(view, "_cutRests");
                Mouse(view, "Move", MouseButtons.None, a);
                Mouse(view, "Click", MouseButtons.Left, a);
                Mouse(view, "Move", MouseButtons.None, b);
                // Just below a's centre, clear of the line drawn on to the cursor at b.
                using (var bmp = picture(view))
                    Assert.Equal(System.Drawing.Color.DarkGray.ToArgb(), bmp.GetPixel(a.X, a.Y + 2).ToArgb());
            }
        }

        [Fact]
        public void ClicksAndADoubleClickCutARestInTwo()
        {
            using (var form = Calculated(null, p => { FigureParts(p); p.FigureParams.PartDistance = 5; }))
            {
                var view = View(form);
                var layout = Project(form).Results[0].Layouts.Single();
                var area = layout.FigureRests.Sum(r => r.Area);
                Press(view, "_cutRests");
                var sheet = Ui.Get<Point>(Ui.Get<System.Collections.IList>(Model(view), "_sheetPlacements")[0], "_point");
                var a = ToView(view, sheet + new Point(200, -50));
                var b = ToView(view, sheet + new Point(200, 250));

                Mouse(view, "Move", MouseButtons.None, a);
                Mouse(view, "Click", MouseButtons.Left, a);
                Mouse(view, "Move", MouseButtons.None, b);
                Mouse(view, "DoubleClick", MouseButtons.Left, b, 2);

                Assert.Equal(2, layout.FigureRests.Count);
                // A 200-long cut with a part distance of 5 splits the rest in two and costs 2 × 5
                // × 200 = 2000 of rest area.
                Assert.Equal(area - 2 * 5 * 200, layout.FigureRests.Sum(r => r.Area), 0);

                // A click before the pointer moves again starts no new cut.
                Mouse(view, "Click", MouseButtons.Left, b);
                Mouse(view, "Move", MouseButtons.None, a);
                // After the double click, the cutter tool's pending input stays empty.
                Assert.Empty(Ui.Get<List<Point>>(Ui.Get<object>(view, "_restCutterTool"), "_input"));
            }
        }

        [Fact]
        public void DelRemovesTheClickedRest()
        {
            using (var form = Calculated(null, FigureParts))
            {
                var view = View(form);
                var layout = Project(form).Results[0].Layouts.Single();
                Press(view, "_showRests");
                // Rests are shown first, so the click selects one for Delete to remove.
                Mouse(view, "Click", MouseButtons.Left, FigureRestPoint(view));
                Ui.Call(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Empty(layout.FigureRests);
            }
        }

        [Fact]
        public void ThePartMenuRecoloursThePartWithTheChosenColour()
        {
            using (var form = Calculated(null, FigureParts))
            using (var d = new Dialogs(f => { ((ColorDialog)Ui.Get<CommonDialog>(f, "owner")).Color = System.Drawing.Color.Teal; return DialogResult.OK; }))
            {
                var view = View(form);
                var pos = Project(form).Results[0].Layouts.Single().PartPositions[2];
                // The screen cursor is put on the third part before the menu opens, and the menu
                // is then expected not to cancel its opening.
                Cursor.Position = view.PointToScreen(Centre(view, pos));
                var menu = (PartPositionContextMenuStrip)view.ContextMenuStrip;
                var opening = new System.ComponentModel.CancelEventArgs();
                Ui.Call(menu, "OnOpening", menu, opening);
                Assert.False(opening.Cancel);
                menu.Items[0].PerformClick();
                Assert.Equal(System.Drawing.Color.Teal.ToArgb(), pos.Part.Color.GetSystemColor().ToArgb());
            }
        }

        [Fact]
        public void ClearResultEmptiesTheResultView()
        {
            using (var form = Calculated("newGuillotineItem_Click", FigureParts))
            {
                Ui.Click(form, "clearResultMainMenu_Click");
                Assert.False(Project(form).HasResult());
                // Clearing the result empties all three grids and the drawn sheets, and disables
                // the report button.
                Assert.Equal(0, Grid(form, "gridUsedMaterials").Rows.Count);
                Assert.Equal(0, Grid(form, "gridViewLayouts").Rows.Count);
                Assert.Equal(0, Grid(form, "gridPartsOnLayouts").Rows.Count);
                Assert.Equal(0, Ui.Get<System.Collections.IList>(Model(View(form)), "_sheetPlacements").Count);
                Assert.False(Ui.Get<Button>(form, "btnShowReport").Enabled);
            }
        }
    }
}
