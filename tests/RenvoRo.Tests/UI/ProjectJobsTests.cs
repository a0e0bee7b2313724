/*
 * Runs the main window's menu, button, key and drag handlers through reflection, starting from a
 * freshly shown window, and checks the resulting project, files and message boxes. Each test has
 * its own temporary directory, created in a field initialiser and deleted in Dispose. Inside a
 * Dialogs scope, the function passed in answers each modal window, and Shown collects the message
 * texts that the tests compare with Box. Pick answers file dialogs through their private controls,
 * SaveAs and Open wrap it around the menu handlers, and Calculated prepares a guillotine project
 * with a result for the report and export tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Linq;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;
using Xunit;

namespace RenvoRo.Tests.UI
{
    /// <summary>The jobs of the main window, each from the program's start (no CAD API).</summary>
    public class ProjectJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, and the GUID keeps the name unique, so no
        /// test sees another test's files.
        /// </summary>
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The delete is recursive, so saved projects and exported reports go with the
            // directory.
            Directory.Delete(_dir, true);
        }

        static readonly ResourceManager Res = new ResourceManager("RenvoRo.Properties.Resources", typeof(ProjectForm).Assembly);

        static string Box(string key)
        {
            // The expected message text is the program's caption resource, then ": ", then the
            // message resource for the given key.
            return Res.GetString("Str_SelroLiaNesting") + ": " + Res.GetString(key);
        }

        static Project Current(ProjectForm form)
        {
            return Ui.Get<Project>(form, "_currentProject");
        }

        static T C<T>(ProjectForm form, string name) where T : Control
        {
            return Ui.Get<T>(form, name);
        }

        /// <summary>Answers a file dialog as a user would: picks the file type, types the path, presses Open/Save.</summary>
        static Func<Form, DialogResult> Pick(string path, int filterIndex = 1, DialogResult other = DialogResult.OK)
        {
            return f =>
            {
                // The window handed in wraps the file dialog, which sits in its private `owner`
                // field. Message boxes and other windows have no such field and get `other`
                // instead.
                var dialog = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as FileDialog;
                if (dialog == null)
                    return other;
                // filterIndex is one-based like FileDialog.FilterIndex, while the combo box index
                // is zero-based.
                Ui.Get<ComboBox>(dialog, "fileTypeComboBox").SelectedIndex = filterIndex - 1;
                Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                // Pressing Open or Save lets the dialog check the name and close with OK.
                Ui.Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
                return DialogResult.OK;
            };
        }

        static void SaveAs(ProjectForm form, string path)
        {
            using (new Dialogs(Pick(path)))
                Ui.Click(form, "saveAsMenuItem_Click");
        }

        static void Open(ProjectForm form, string path)
        {
            // Any question other than the file dialog, such as whether to save changes, is
            // answered No, so opening goes ahead without saving.
            using (new Dialogs(Pick(path, 1, DialogResult.No)))
                Ui.Click(form, "openMenuItem_Click");
        }

        [Fact]
        public void NewProjectsAskToSaveAndFigureAndProductStructureNeedTheCad()
        {
            using (var form = Ui.ShowProjectForm())
            {
                Ui.Click(form, "projectToolStripMenuItem_DropDownOpening");
                // Without a CAD session, the item for a new free-shape project is hidden.
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "newFigureTypeItem").Available);

                var start = Current(form);
                // Marking the project changed makes the next switch ask whether to save.
                start.SetChanged();
                using (var d = new Dialogs(f => DialogResult.Cancel))
                {
                    Ui.Click(form, "newLinearTypeItem_Click");
                    // One save question appears. Cancel leaves the same project object in place.
                    Assert.Equal(new[] { Box("Str_SaveChanges") }, d.Shown);
                }
                Assert.Same(start, Current(form));

                // Answering No discards the changes, so the new guillotine project starts
                // unchanged.
                using (new Dialogs(f => DialogResult.No))
                    Ui.Click(form, "newGuillotineItem_Click");
                Assert.True(Current(form).IsGuillotineType());
                Assert.False(Current(form).Changed);

                // With no active document, importing from a product structure shows the
                // missing-document error and leaves the project as it was.
                SelroLia.Application.ActiveDocument = null;
                using (var d = new Dialogs())
                {
                    Ui.Click(form, "fromProductStructureMenuItem_Click");
                    Assert.Equal(new[] { Box("Str_MissingActiveDocumentErr") }, d.Shown);
                }
                Assert.True(Current(form).IsGuillotineType());
            }
        }

        [Fact]
        public void TheDocsItemsShowWhenDocsIsInstalled()
        {
            // The key DOCsGateway.DOCsEnable reads; Mono keeps it in its own registry.
            var docs = (string)typeof(SelroLia.Nesting.DOCs.DOCsGateway).GetField("_docsRegistryPath", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Only the key's existence matters, so the handle is disposed at once.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(docs).Dispose();
            try
            {
                using (var form = Ui.ShowProjectForm())
                {
                    Assert.True(Ui.Get<ToolStripMenuItem>(form, "fromDOCsProjectMenuItem").Available);
                    Assert.True(Ui.Get<ToolStripMenuItem>(form, "toDOCsProjectMenuItem").Available);
                }
            }
            finally { Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(docs); }
        }

        [Fact]
        public void SaveAsSaveAndOpenKeepTheProjectInItsFile()
        {
            var path = Path.Combine(_dir, "job.renvoro");
            using (var form = Ui.ShowProjectForm())
            {
                Ui.Click(form, "newGuillotineItem_Click");
                Ui.Click(form, "AddPartButton_Click");
                // Saving records the path, clears Changed and puts the file name in the title.
                SaveAs(form, path);
                Assert.True(File.Exists(path));
                Assert.Equal(path, Ui.Get<string>(form, "_projectFilepath"));
                Assert.False(Current(form).Changed);
                Assert.Contains("job", form.Text);

                Ui.Click(form, "AddSheetButton_Click");
                // Save runs without a Dialogs scope because it writes to the stored path without
                // asking for one.
                Ui.Click(form, "saveMenuItem_Click");
                Assert.False(Current(form).Changed);

                // Switching to a linear project first means the guillotine type read after Open
                // can only come from the file.
                Ui.Click(form, "newLinearTypeItem_Click");
                Open(form, path);
                var opened = Current(form);
                Assert.True(opened.IsGuillotineType());
                Assert.Single(opened.Parts);
                Assert.Single(opened.Sheets);
                // The sheets grid is rebuilt from the opened project.
                Assert.Equal(1, Ui.Get<DataGridView>(form, "gridViewSheets").RowCount);
            }
        }

        [Fact]
        public void DroppingOneProjectFileOpensIt()
        {
            var path = Path.Combine(_dir, "dropped.renvoro");
            var project = new Project(ProjectNestingType.LinearCutting) { Name = "dropped" };
            Assert.True(project.SaveToFile(path));
            using (var form = Ui.ShowProjectForm())
            {
                // Builds a drag carrying the given paths as a file drop.
                DragEventArgs Drag(params string[] files) => new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);

                var other = Drag(Path.Combine(_dir, "a.txt"));
                // A file that is not a project is refused.
                Ui.Call(form, "ProjectForm_DragEnter", form, other);
                Assert.Equal(DragDropEffects.None, other.Effect);
                var two = Drag(path, path);
                // Two files are refused even when both are project files.
                Ui.Call(form, "ProjectForm_DragEnter", form, two);
                Assert.Equal(DragDropEffects.None, two.Effect);

                var drop = Drag(path);
                Ui.Call(form, "ProjectForm_DragEnter", form, drop);
                // A single project file is accepted as Link, and dropping it opens it and records
                // its path.
                Assert.Equal(DragDropEffects.Link, drop.Effect);
                Ui.Call(form, "ProjectForm_DragDrop", form, drop);
                Assert.Equal("dropped", Current(form).Name);
                Assert.Equal(path, Ui.Get<string>(form, "_projectFilepath"));
            }
        }

        [Fact]
        public void AnOpenedLinearProjectGivesItsVisibleWidthToBothPreviews()
        {
            var path = Path.Combine(_dir, "bars.renvoro");
            Assert.True(new Project(ProjectNestingType.LinearCutting) { LinearVisibleWidth = 25 }.SaveToFile(path));
            using (var form = Ui.ShowProjectForm())
            {
                Open(form, path);
                // The saved visible width of 25 reaches both the part preview and the sheet
                // preview.
                Assert.Equal(25, Ui.Get<PartControl>(form, "_partControl").LinearPartWidth);
                Assert.Equal(25, Ui.Get<SheetControl>(form, "_sheetControl").LinearSheetWidth);
            }
        }

        [Fact]
        public void PartsAndSheetsWithDefectsAreImportedFromAnotherProjectFile()
        {
            var path = Path.Combine(_dir, "source.renvoro");
            var source = new Project(ProjectNestingType.GuillotineCutting);
            source.AddPart(PartDefinition.CreateRectangularPart("door", "D-1", 800, 2000, 2));
            var board = source.AddSheet(RectangularSheet.CreateRectangularSheet("board", "", "", 2800, 2070, 3));
            // The defect is attached to the board through the board's id in the source project.
            source.AddDefect(new Defect("knot", board.ID, 10, 20, 30, 40));
            Assert.True(source.SaveToFile(path));
            using (var form = Ui.ShowProjectForm())
            {
                Ui.Click(form, "newLinearTypeItem_Click");
                // Importing parts from the guillotine file into a linear project adds nothing.
                using (new Dialogs(Pick(path)))
                    Ui.Click(form, "ImportPartFromFile_Click");
                Assert.Empty(Current(form).Parts);

                Ui.Click(form, "newGuillotineItem_Click");
                using (new Dialogs(Pick(path)))
                    Ui.Click(form, "ImportPartFromFile_Click");
                using (new Dialogs(Pick(path)))
                    Ui.Click(form, "ImportSheetFromFile_Click");
                var project = Current(form);
                Assert.Equal("door", Assert.Single(project.Parts).Name);
                var sheet = Assert.Single(project.Sheets);
                Assert.Equal("board", sheet.Name);
                Assert.Equal("knot", Assert.Single(project.Defects).Name);
                // The imported defect points at the imported sheet's id in this project.
                Assert.Equal(sheet.ID, project.Defects[0].SheetID);
                Assert.Equal(1, Ui.Get<DataGridView>(form, "gridViewParts").RowCount);
            }
        }

        [Fact]
        public void ParametersSetInTheControlsAreSavedAndShownAgainAfterOpening()
        {
            var guillotine = Path.Combine(_dir, "guillotine.renvoro");
            var linear = Path.Combine(_dir, "linear.renvoro");
            var figure = Path.Combine(_dir, "figure.renvoro");
            string[] guilTexts = { "txtProjectName", "guilGap", "guilOffset", "guilMinimalBusinessWasteSize", "guilLayerNameSetting", "guilAuxLinesLayerSetting", "guilAuxTextsLayerSetting" };
            string[] linTexts = { "linGap", "linOffset", "linMinimalBusinessWasteSize" };
            string[] figTexts = { "figPartsLayerNameText", "figSheetsLayerNameText", "figAuxLinesLayerNameText", "figAuxTextsLayerNameText" };
            string[] figNumbers = { "figClearenceValue", "figCollarWidthValue", "figRestMinAreaValue", "figFlexure", "figGlobalAngleStep", "figAnyShapeOptimizationUpDown", "figNextGenTimeLimitValue" };
            string[] figChecks = { "figAllowPartInPart", "figCalculateRests", "figEnableMinimizeCutLength", "figEnableExactNesting", "figEnableNextGenAlgorithm", "figNextGenTimeLimitCheckBox" };
            string[] figCombos = { "figDirectionCB", "figStartingCorner", "figResolution", "cmbProjectUnit" };
            using (var form = Ui.ShowProjectForm())
            {
                // Free shape: the start project; its file opens only with the CAD, so it is read back by a window built on it.
                foreach (var name in figTexts)
                    C<TextBox>(form, name).Text = name;
                // These values are set on figNumbers by position. For example,
                // figAnyShapeOptimizationUpDown receives 30, which its track bar must show after
                // reloading.
                var values = new[] { 2.5m, 3, 1000, 1.5m, 45, 30, 7 };
                for (int i = 0; i < figNumbers.Length; i++)
                    C<NumericUpDown>(form, figNumbers[i]).Value = values[i];
                C<ComboBox>(form, "figLibSelectionCB").SelectedIndex = 1;
                foreach (var name in figChecks)
                    C<CheckBox>(form, name).Checked = true;
                // These indexes are set on figCombos by position.
                var indexes = new[] { 1, 3, 4, 2 };
                for (int i = 0; i < figCombos.Length; i++)
                    C<ComboBox>(form, figCombos[i]).SelectedIndex = indexes[i];
                SaveAs(form, figure);

                Ui.Click(form, "newGuillotineItem_Click");
                foreach (var name in guilTexts)
                    C<TextBox>(form, name).Text = "7";
                C<CheckBox>(form, "chkGuilIgnoreDefects").Checked = true;
                SaveAs(form, guillotine);
                // A fresh project is made before Open, so the values shown afterwards come from
                // the file.
                Ui.Click(form, "newGuillotineItem_Click");
                Open(form, guillotine);
                Assert.All(guilTexts, name => Assert.Equal("7", C<TextBox>(form, name).Text));
                Assert.True(C<CheckBox>(form, "chkGuilIgnoreDefects").Checked);
                // The text entered for the minimal business waste also reaches the project's
                // guillotine parameters as the number 7.
                Assert.Equal(7, Current(form).GuillotineParams.MinBusinessWasteSize);

                Ui.Click(form, "newLinearTypeItem_Click");
                foreach (var name in linTexts)
                    C<TextBox>(form, name).Text = "5";
                C<NumericUpDown>(form, "linVisibleWidth").Value = 25;
                SaveAs(form, linear);
                Ui.Click(form, "newLinearTypeItem_Click");
                Open(form, linear);
                Assert.All(linTexts, name => Assert.Equal("5", C<TextBox>(form, name).Text));
                Assert.Equal(25, C<NumericUpDown>(form, "linVisibleWidth").Value);

                using (var d = new Dialogs(Pick(figure)))
                {
                    Ui.Click(form, "openMenuItem_Click");
                    // Opening the free-shape file without the CAD shows the not-supported message
                    // and keeps the linear project.
                    Assert.Contains(Box("Str_NotSupportedProjectsErr"), d.Shown);
                }
                Assert.True(Current(form).IsLinearType());
            }

            Project saved;
            using (var stream = File.OpenRead(figure))
                saved = Project.Load(stream);
            // A window built directly on the loaded project shows its saved parameters without
            // opening the file through the menu.
            using (var form = new ProjectForm(false, saved, true, false))
            {
                form.Show();
                Assert.All(figTexts, name => Assert.Equal(name, C<TextBox>(form, name).Text));
                Assert.Equal(new[] { 2.5m, 3, 1000, 1.5m, 45, 30, 7 }, figNumbers.Select(n => C<NumericUpDown>(form, n).Value));
                // The track bar follows its up-down control and shows the same 30.
                Assert.Equal(30, C<TrackBar>(form, "figAnyShapeOptimizationTrackBar").Value);
                Assert.Equal(1, C<ComboBox>(form, "figLibSelectionCB").SelectedIndex);
                Assert.All(figChecks, name => Assert.True(C<CheckBox>(form, name).Checked, name));
                Assert.Equal(new[] { 1, 3, 4, 2 }, figCombos.Select(n => C<ComboBox>(form, n).SelectedIndex));
                Assert.Equal(0.1, saved.FigureParams.Resolution);
            }
        }

        /// <summary>
        /// Adds a default part and a sheet whose width is set to 300 in its grid cell, then
        /// calculates. The result enables reports while the CAD export menu item stays hidden, and
        /// the caller disposes the returned window.
        /// </summary>
        static ProjectForm Calculated()
        {
            var form = Ui.ShowProjectForm();
            Ui.Click(form, "newGuillotineItem_Click");
            Ui.Click(form, "AddPartButton_Click");
            Ui.Click(form, "AddSheetButton_Click");
            Ui.Get<DataGridView>(form, "gridViewSheets").Rows[0].Cells["Width"].Value = "300";
            Ui.Click(form, "calculateBtn_Click");
            Assert.True(Current(form).HasResult());
            Ui.Click(form, "resultsToolStripMenuItem_DropDownOpening");
            Assert.True(Ui.Get<ToolStripMenuItem>(form, "reportsMainMenuItem").Enabled);
            Assert.False(Ui.Get<ToolStripMenuItem>(form, "toSelroLiaMainMenuItem").Available);
            return form;
        }

        [Fact]
        public void TheReportOfACalculatedProjectShowsItsFiguresAndExportsThem()
        {
            using (var form = Calculated())
            {
                string[] grids = { "gridPartsReport", "gridSheetsReport", "gridNestedPartsInstances", "gridUsedSheetsInstances", "gridRests" };
                int[] rows = null;
                // The report window is answered by counting the rows of its five grids, then
                // closed with Abort.
                using (new Dialogs(f => { rows = grids.Select(g => Ui.Get<DataGridView>(f, g).RowCount).ToArray(); return DialogResult.Abort; }))
                    Ui.Click(form, "reportsToolStripMenuItem_Click");
                // One part, one sheet, one nested instance, one used sheet and one rest give one
                // row in each grid.
                Assert.Equal(new[] { 1, 1, 1, 1, 1 }, rows);

                var part = Current(form).Parts[0].Name;
                using (var report = new ReportForm(Current(form)))
                {
                    report.Show();
                    var files = new[] { "r.txt", "r.xml", "r.xlsx" }.Select(n => Path.Combine(_dir, n)).ToArray();
                    for (int i = 0; i < files.Length; i++)
                        using (var d = new Dialogs(Pick(files[i], i + 1)))
                        {
                            Ui.Click(report, "btnExport_Click");
                            // Each export ends with one message box.
                            Assert.Single(d.Shown);
                        }
                    Assert.Contains(part, File.ReadAllText(files[0]));
                    Assert.Contains(XDocument.Load(files[1]).Descendants(), e => e.Value == part);
                    using (var book = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(files[2], false))
                        Assert.Equal(6, book.WorkbookPart.WorksheetParts.Count());
                }
            }
        }

        [Fact]
        public void TheReportGivesAPartsWidthBeforeItsHeight()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            project.AddPart(PartDefinition.CreateRectangularPart("plate", 200, 100, 1));
            project.AddSheet(new RectangularSheet(1000, 500));
            CAD.Sketch.Calculate("CalculateForGuillotineTyp", project);
            // The dimensions read width before height, so the 200 by 100 plate appears as
            // 200.00x100.00 in N2 format.
            Assert.Equal(string.Format("{0:N2}x{1:N2}", 200, 100), new Report(project).NestedPartInstances.Single().dimensions);
        }

        [Fact]
        public void TheReportsTextAndWorkbookHoldTheRestsOfALinearProject()
        {
            var project = new Project(ProjectNestingType.LinearCutting);
            project.AddPart(PartDefinition.CreateLinearPart("rod", 300, 1));
            project.AddSheet(RectangularSheet.CreateLinearSheet(1000));
            CAD.Sketch.Calculate("CalculateForLinearTyp", project);
            using (var report = new ReportForm(project))
            {
                report.Show();
                string txt = Path.Combine(_dir, "r.txt"), xlsx = Path.Combine(_dir, "r.xlsx");
                using (new Dialogs(Pick(txt, 1)))
                    Ui.Click(report, "btnExport_Click");
                using (new Dialogs(Pick(xlsx, 3)))
                    Ui.Click(report, "btnExport_Click");
                var title = new ResourceManager("SelroLia.Nesting.UI.Properties.Resources", typeof(ReportForm).Assembly).GetString("Str_BusinessRests");
                // Cutting a 300 rod from a 1000 bar leaves a rest of 700. The line after the
                // business rests title holds the sheet name, 700 in N2 format and a count of 1,
                // separated by tabs.
                Assert.Equal(string.Format("{0}\t{1:N2}\t1", project.Sheets[0].Name, 700), File.ReadAllLines(txt).SkipWhile(l => l != title).ElementAt(1));
                using (var book = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(xlsx, false))
                    Assert.Equal(6, book.WorkbookPart.WorksheetParts.Count());
            }
        }

        [Fact]
        public void ExportToCadEndsWithAnErrorBoxWithoutADocument()
        {
            SelroLia.Application.ActiveDocument = null;
            // The export dialog is confirmed through its OK handler, and every other box is
            // answered OK.
            using (var form = Calculated())
            using (var d = new Dialogs(f => { if (f is ExportToCadForm) Ui.Click(f, "OK_Click"); return DialogResult.OK; }))
            {
                Ui.Click(form, "toSELROLIABtn_Click");
                // Two boxes appear: the export dialog first, then the missing-document error.
                Assert.Equal(2, d.Shown.Count);
                Assert.Equal(Box("Str_MissingActiveDocumentErr"), d.Shown[1]);
            }
        }

        [Fact]
        public void AFailedExportToCadHandsNoDocumentBack()
        {
            // In host mode, where the document goes back to the plug-in; nothing calculated, the export fails.
            using (var form = new ProjectForm(false, new Project(ProjectNestingType.GuillotineCutting), false, false))
            using (var d = new Dialogs(f => { if (f is ExportToCadForm) Ui.Click(f, "OK_Click"); return DialogResult.OK; }))
            {
                form.Show();
                Ui.Click(form, "toSELROLIABtn_Click");
                // With no result to export, the last box is the export error, no document is
                // handed back and the window stays open.
                Assert.Equal(Box("Str_ExportError"), d.Shown.Last());
                Assert.Null(form.ExportResult);
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void HelpGoesToTheCadHelpAndAboutShowsTheVersion()
        {
            // The private flag on the shared HelpOpener records that the main help was asked for.
            var asked = typeof(HelpOpener).GetField("_showMainHelp", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var form = Ui.ShowProjectForm())
            {
                var shiftF1 = new KeyEventArgs(Keys.F1 | Keys.Shift);
                Ui.Call(form, "ProjectForm_KeyDown", form, shiftF1);
                // Shift+F1 is left unhandled.
                Assert.False(shiftF1.Handled);
                // The flag is reset first, so the check below proves that plain F1 set it.
                asked.SetValue(HelpOpener.Instance, false);
                var f1 = new KeyEventArgs(Keys.F1);
                Ui.Call(form, "ProjectForm_KeyDown", form, f1);
                Assert.True(f1.Handled);
                Assert.True((bool)asked.GetValue(HelpOpener.Instance));

                string version = null, user = null;
                // The About window is read, not clicked: its version label and user text box are
                // captured before it is answered.
                using (new Dialogs(f => { version = Ui.Get<Label>(f, "labelVersion").Text; user = Ui.Get<TextBox>(f, "textUser").Text; return DialogResult.OK; }))
                    Ui.Click(form, "aboutMenuItem_Click");
                Assert.Contains(SelroLia.Application.Version.Major.ToString(), version);
                // The version placeholder has been filled in.
                Assert.DoesNotContain("{0}", version);
                Assert.Equal("", user);
            }
        }

        [Fact]
        public void ClosingTheWindowAsksToSaveAChangedProject()
        {
            using (var form = Ui.ShowProjectForm())
            {
                Ui.Click(form, "newGuillotineItem_Click");
                // Editing a layer name marks the project changed, so closing asks whether to save.
                C<TextBox>(form, "guilLayerNameSetting").Text = "parts";
                using (var d = new Dialogs(f => DialogResult.Cancel))
                {
                    form.Close();
                    Assert.Equal(new[] { Box("Str_SaveChanges") }, d.Shown);
                }
                // Cancel on the save question keeps the window alive.
                Assert.False(form.IsDisposed);
                // Yes, then cancelling the save dialog, keeps the window open.
                var answers = new System.Collections.Generic.Queue<DialogResult>(new[] { DialogResult.Yes, DialogResult.Cancel });
                // The answers are used in order: Yes for the save question, then Cancel for the
                // save dialog that follows.
                using (new Dialogs(f => answers.Dequeue()))
                    form.Close();
                Assert.False(form.IsDisposed);
                using (new Dialogs(f => DialogResult.No))
                    form.Close();
                // Answering No discards the changes and lets the window close and be disposed.
                Assert.True(form.IsDisposed);
            }
        }
    }
}
