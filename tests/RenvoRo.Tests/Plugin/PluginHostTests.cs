/*
 * Drives the nesting plug-in through the CAD host's plug-in entry points. It creates the plug-in
 * with Factory, plants a project window in the plug-in's private static `_form` field, and starts
 * the area-picking command by creating the non-public AddAreasCommand by reflection. Picks and
 * ending keys go through PluginCommand.RaiseKey, and the command passes the picked areas to the
 * callback it was given. The tests cover handing areas over, importing them as parts or sheets,
 * exporting a loaded project to a document, the refused commands and the context menu. WithPlugin
 * clears `_form` and unloads the plug-in in `finally`, so no window carries over into the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenvoRo.Tests.UI;
using SelroLia;
using SelroLia.Command;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Plugin;
using Xunit;
using CadApp = SelroLia.Application;

namespace RenvoRo.Tests.Plugin
{
    /// <summary>
    /// The plug-in as the CAD host drives it through the stand-in. The licence always refuses, so the jobs behind
    /// it are run from the code after the check, as RenvoRoPlugin runs them.
    /// </summary>
    public class PluginHostTests
    {
        /// <summary>
        /// The field is static, so it is shared by every plug-in instance. WithPlugin therefore has
        /// to reset it after each job.
        /// </summary>
        static readonly FieldInfo FormField = typeof(Factory).Assembly.GetType("SelroLia.Nesting.Plugin.RenvoRoPlugin")
            .GetField("_form", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>Another plug-in: the host tells it of every help window it opens.</summary>
        class HelpWatcher : SelroLia.Plugin
        {
            /// <summary>
            /// Counts the help-window notifications this second plug-in receives from the host.
            /// </summary>
            public int Opened;
            public HelpWatcher() : base(null) { }
            protected override void HelpWindowOpeningEventHandler(HelpWindowOpeningEventArgs args) => Opened++;
        }

        static Area Square(Document doc, double x, double y, double side)
        {
            // Builds one closed contour of four line segments, each ending where the next begins,
            // around a side × side square with its corner at (x, y).
            var area = new Area(doc);
            var c = area.AppendContour();
            new ContourSegment(c, new LineGeometry(x, y, x + side, y));
            new ContourSegment(c, new LineGeometry(x + side, y, x + side, y + side));
            new ContourSegment(c, new LineGeometry(x + side, y + side, x, y + side));
            new ContourSegment(c, new LineGeometry(x, y + side, x, y));
            return area;
        }

        /// <summary>
        /// Loads the plug-in on a new document, with the project window that command 1 would have opened;
        /// closes the document and unloads the plug-in afterwards.
        /// </summary>
        static void WithPlugin(ProjectForm form, Action<SelroLia.Plugin, Document> job)
        {
            var plugin = new Factory().CreateInstance();
            // Set before the job runs, because the plug-in's commands read the window from this
            // field.
            FormField.SetValue(null, form);
            try
            {
                // The document is disposed before the plug-in is unloaded.
                using (var doc = CadApp.NewDocument())
                    job(plugin, doc);
            }
            finally { FormField.SetValue(null, null); plugin.HostUnload(); }
        }

        /// <summary>Starts the plug-in's picking command as commands 2 and 3 do.</summary>
        static void Start(SelroLia.Plugin plugin, Document doc, Action<List<Area>> onFinish)
        {
            // AddAreasCommand is not public, so it is looked up by name. Its constructor takes the
            // plug-in, the document and the callback that receives the picked areas.
            var type = typeof(Factory).Assembly.GetType("SelroLia.Nesting.Plugin.AddAreasCommand");
            ((PluginCommand)Activator.CreateInstance(type, plugin, doc, onFinish)).Run(doc.ActiveView);
        }

        static void Pick(SelroLia.Plugin plugin, Document doc, Action<List<Area>> onFinish, KeyCode end, params ModelObject[] picks)
        {
            Start(plugin, doc, onFinish);
            foreach (var o in picks)
                Assert.True(PluginCommand.RaiseKey(KeyCode.PseudoMouseEvent, o));
            Assert.True(PluginCommand.RaiseKey(end, null));
            // After the ending key no command is current, which means the picking command has
            // finished.
            Assert.Null(PluginCommand.Current);
        }

        [Fact]
        public void PickedAreasAreHandedOverOnFinishAndOkButNotOnAbort()
        {
            WithPlugin(null, (plugin, doc) =>
            {
                Area a = Square(doc, 0, 0, 10), b = Square(doc, 20, 0, 10);
                List<Area> got = null;

                Start(plugin, doc, l => got = l);
                // The selection filter accepts areas and rejects projections.
                Assert.True(PluginCommand.RaiseSelect(ObjectType.Area));
                Assert.False(PluginCommand.RaiseSelect(ObjectType.Projection));
                // With nothing picked, the second menu button is Cancel. Once areas are picked it
                // turns into Ok.
                Assert.Equal(DefaultButton.Kind.Cancel, PluginCommand.Current.Automenu.Buttons[1].ButtonKind);
                PluginCommand.RaiseKey(KeyCode.PseudoMouseEvent, a);
                PluginCommand.RaiseKey(KeyCode.PseudoMouseEvent, b);
                Assert.Equal(DefaultButton.Kind.Ok, PluginCommand.Current.Automenu.Buttons[1].ButtonKind);
                // Picking alone hands nothing over. The callback runs only when the command ends.
                Assert.Null(got);
                PluginCommand.RaiseKey(KeyCode.Finish, null);
                // Finish delivers the areas in the order they were picked.
                Assert.Equal(new[] { a, b }, got);
                Assert.Null(PluginCommand.Current);

                got = null;
                // OkCommand hands the picks over just as Finish does.
                Pick(plugin, doc, l => got = l, KeyCode.OkCommand, b);
                Assert.Equal(new[] { b }, got);

                got = null;
                // Aborting never calls the callback, so `got` stays null.
                Pick(plugin, doc, l => got = l, KeyCode.AbortCommand, a);
                Assert.Null(got);
            });
        }

        [Fact]
        public void PickedAreasImportAsPartsAndSheetsIntoTheProjectWindow()
        {
            using (var form = new ProjectForm(true, true))
                WithPlugin(null, (plugin, doc) =>
                {
                    Area a = Square(doc, 0, 0, 10), b = Square(doc, 20, 0, 30);
                    // The window's private project is read through reflection so its parts and
                    // sheets can be checked.
                    var project = Ui.Get<Project>(form, "_currentProject");
                    // What commands 2 and 3 hand to the picking command.
                    Action<List<Area>> asParts = list => form.InsertAreasParts(new Import(doc, form.GetProjectUnits(), "",
                        form.GetAuxLinesLayerName(), form.GetAuxTextsLayerName()).ImportAreasAsParts(list));
                    // The import for sheets uses the shorter Import constructor, with no file name
                    // or layer names.
                    Action<List<Area>> asSheets = list => form.InsertAreasSheets(new Import(doc, form.GetProjectUnits()).ImportAreasAsSheets(list));

                    Pick(plugin, doc, asParts, KeyCode.Finish, a, b);
                    // The two squares become parts in pick order, with areas 10 × 10 = 100 and 30
                    // × 30 = 900.
                    Assert.Equal(new[] { 100.0, 900.0 }, project.Parts.Select(p => Math.Round(p.PartProfile.Area, 6)));
                    // Each part's HatchID keeps the object id of the area it came from.
                    Assert.Equal(new[] { (uint)a.ObjectId, (uint)b.ObjectId }, project.Parts.Select(p => p.HatchID));

                    int sheets = project.Sheets.Count;
                    Pick(plugin, doc, asSheets, KeyCode.Finish, b);
                    var sheet = Assert.IsType<ContourSheet>(project.Sheets.Last());
                    Assert.Equal(sheets + 1, project.Sheets.Count);
                    // The new contour sheet has the 30-unit width of square b.
                    Assert.Equal(30, sheet.GetBoundingRectangle().Width, 6);

                    // A picked label is no area: nothing converts and the user is told so.
                    var label = new ModelObject(doc) { GroupType = ObjectType.AreaLabel };
                    using (var d = new Dialogs())
                    {
                        // One message box is shown, and the part list stays at the two parts from
                        // before.
                        Pick(plugin, doc, asParts, KeyCode.Finish, label);
                        Assert.Single(d.Shown);
                    }
                    Assert.Equal(2, project.Parts.Count);
                });
        }

        [Fact]
        public void AnImportedProjectFileOpensInAWindowThatGivesBackItsExportedDocument()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            project.AddPart(PartDefinition.CreateRectangularPart("plate", 100, 50, 2));
            project.AddSheet(RectangularSheet.CreateRectangularSheet("sheet", "", "", 500, 300, 1));
            // The packed result is stored so that the saved file carries placements to export.
            project.SetResult(new RectPacker(project.Parts, project.Sheets, project.Defects, project.GuillotineParams, false).PackAll());
            var file = Path.Combine(Path.GetTempPath(), "plugin-import.renvoro");
            Assert.True(project.SaveToFile(file, true));

            Project loaded;
            using (var s = new FileStream(file, FileMode.Open, FileAccess.Read))
                loaded = Project.Load(s);
            using (var form = new ProjectForm(true, loaded, false, true))
            {
                // The user presses export in the window and OK in the export dialog.
                var shown = new List<string>();
                // On each idle tick, any modal window other than the project window is recorded by
                // type name and confirmed with its OK button.
                EventHandler answer = (o, e) =>
                {
                    foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && f != form).ToList())
                    {
                        shown.Add(f.GetType().Name);
                        Ui.Get<Button>(f, "OK").PerformClick();
                    }
                };
                bool closedByExport = false;
                // BeginInvoke defers the export click until ShowDialog's message loop is running.
                // The `finally` Hide ends that modal loop even if the click throws.
                form.Shown += (o, e) => form.BeginInvoke((Action)(() =>
                {
                    // Read before the `finally` Hide, so it is true only if the export itself hid
                    // the window.
                    try { Ui.Click(form, "toSELROLIABtn_Click"); closedByExport = !form.Visible; }
                    finally { form.Hide(); }
                }));
                // The idle handler is removed in `finally`, so later tests do not have their
                // dialogs answered.
                System.Windows.Forms.Application.Idle += answer;
                try { form.ShowDialog(CadApp.ActiveMainWindow); }
                finally { System.Windows.Forms.Application.Idle -= answer; }
                // Exactly one modal dialog appeared during export, the export dialog.
                Assert.Equal(new[] { "ExportToCadForm" }, shown);
                Assert.True(closedByExport);
                // ExportResult is the document built by the export, and the caller disposes it.
                using (var doc = form.ExportResult)
                {
                    Assert.NotNull(doc);
                    // One area per placed plate.
                    Assert.Equal(new[] { 5000.0, 5000.0 }, doc.GetAreas().Select(a => Math.Round(a.GetRealProperty("AREA").Value, 6)));
                }
            }
        }

        [Fact]
        public void TheLicenceRefusesEveryCommandAndTheFileImport()
        {
            var file = Path.Combine(Path.GetTempPath(), "plugin-refused.renvoro");
            Assert.True(new Project(ProjectNestingType.GuillotineCutting).SaveToFile(file, true));
            var help = new HelpWatcher();
            try
            {
                using (var form = new ProjectForm(true, true))
                    WithPlugin(form, (plugin, doc) =>
                    {
                        var project = Ui.Get<Project>(form, "_currentProject");
                        // The host's initialisation runs first, so the commands and the import
                        // below meet the plug-in in its loaded state.
                        plugin.HostInitialize();
                        doc.Selection.Add(Square(doc, 0, 0, 10));
                        using (var d = new Dialogs())
                        {
                            // Commands 1 to 6 are each reported as disabled, and running them
                            // shows no message, opens no window and starts no picking command.
                            for (int id = 1; id <= 6; id++)
                            {
                                var ui = new CommandUI(id, doc);
                                plugin.HostUpdateCommand(ui);
                                Assert.False(ui.Enabled);
                                plugin.HostCommand(doc, id);
                            }
                            // A refused import returns null instead of a document.
                            Assert.Null(plugin.HostImportFile(file));
                            Assert.Empty(d.Shown);
                        }
                        Assert.False(form.Visible);
                        Assert.Null(PluginCommand.Current);
                        // The other plug-in was told of no help window, so none was opened.
                        Assert.Equal(0, help.Opened);
                        Assert.Empty(project.Parts);
                        // The selected square reached the project neither as a part nor as a
                        // sheet.
                        Assert.Empty(project.Sheets.OfType<ContourSheet>());
                    });
            }
            finally { help.HostUnload(); }
        }

        [Fact]
        public void TheContextMenuOffersTheAreaCommandsOutsideLinearModeOnly()
        {
            using (var form = new ProjectForm(true, true))
                WithPlugin(form, (plugin, doc) =>
                {
                    var area = Square(doc, 0, 0, 10);
                    doc.Selection.Add(area);
                    // Right-clicks with the given object under the cursor and returns the ids of
                    // the menu items the plug-in added.
                    Func<ModelObject, int[]> menu = clicked =>
                    {
                        var m = new SelroLia.Menu();
                        plugin.HostContextMenu(new TrackingContextPopupMenuEventArgs(clicked, m, doc.ActiveView));
                        return m.Items.Select(i => i.Id).ToArray();
                    };
                    // The same items appear whether the click is on an area or on empty space.
                    Assert.Equal(new[] { 0, 5, 6 }, menu(area));
                    Assert.Equal(new[] { 0, 5, 6 }, menu(null));

                    // After switching the window to a linear project, the plug-in adds no items at
                    // all.
                    Ui.Click(form, "newLinearTypeItem_Click");
                    Assert.Empty(menu(area));
                    Assert.Empty(menu(null));
                });
        }
    }
}
