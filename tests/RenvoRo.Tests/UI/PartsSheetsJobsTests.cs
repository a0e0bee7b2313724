/*
 * Tests that drive the project form from its start: each one opens a form, optionally switches the
 * project kind through a New menu handler, then acts through button and key handlers, cell edits,
 * clipboard paste and scripted dialogs. It checks both the Project held by the form and the grid
 * rows shown for it. The static helpers carry the shared steps. Type commits one cell edit and
 * returns the row's error text. Select ends any pending edit before it sets the selection. Paste
 * loads the clipboard before sending Ctrl+V, and MarkSaved gives a reset point so that a later
 * Changed assertion covers only the steps after it.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.UI
{
    /// <summary>
    /// The Parts and Sheets tabs driven from the program's start: add, edit in the grids, delete,
    /// properties dialogs, paste, colour, simplification and defects.
    /// </summary>
    public class PartsSheetsJobsTests
    {
        /// <summary>
        /// With newItem null the form keeps the project it opens with, which these tests treat as a
        /// figure project. Passing a menu handler name such as newGuillotineItem_Click or
        /// newLinearTypeItem_Click starts the chosen kind before any test step runs.
        /// </summary>
        static ProjectForm Start(string newItem = null)
        {
            var form = Ui.ShowProjectForm();
            if (newItem != null)
                Ui.Click(form, newItem);
            return form;
        }

        /// <summary>
        /// Read anew on every call instead of being cached, so it returns whatever object
        /// _currentProject holds at that moment, including after a New handler has run.
        /// </summary>
        static Project Project(ProjectForm form) => Ui.Get<Project>(form, "_currentProject");

        static DataGridView Grid(ProjectForm form, string name) => Ui.Get<DataGridView>(form, name);

        /// <summary>Types into a cell and leaves it as the user does; returns the row's error text.</summary>
        static string Type(DataGridView grid, int row, string column, string text)
        {
            // BeginEdit acts on the current cell, so the target cell must be made current first;
            // otherwise the text would go into whichever cell was current before.
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            // Setting the editing control's Text replaces the whole cell contents, as a user's
            // typing over a fully selected cell would.
            grid.EditingControl.Text = text;
            // EndEdit pushes the value through the grid's validating and parsing handlers; it
            // returns false when they refuse it, and the cell then stays in edit mode.
            bool accepted = grid.EndEdit();
            // The error text is read before any cancel, so it is the message the refusal left on
            // the row; an accepted value is expected to leave an empty string.
            string error = grid.Rows[row].ErrorText;
            // Cancelling a refused edit restores the old value and leaves edit mode, so the next
            // Type call on the same grid starts clean and the project keeps its previous value.
            if (!accepted)
                grid.CancelEdit();
            return error;
        }

        /// <summary>
        /// Select with no rows leaves nothing selected.
        /// </summary>
        static void Select(DataGridView grid, params int[] rows)
        {
            // Any pending cell edit is committed first, so changing the selection cannot abandon
            // or misroute an edit.
            grid.EndEdit();
            // Clearing first means only the listed rows end up selected, whatever a previous step
            // selected.
            grid.ClearSelection();
            foreach (int row in rows)
                grid.Rows[row].Selected = true;
        }

        static void Key(ProjectForm form, string grid, Keys key)
        {
            // The handler name is built from the grid's field name, so the grid argument must be
            // both the field name and the prefix of its _KeyDown handler; the grid itself is
            // passed as sender.
            Ui.Call(form, grid + "_KeyDown", Grid(form, grid), new KeyEventArgs(key));
        }

        static void Paste(ProjectForm form, string grid, string text)
        {
            // The clipboard is shared system state, so this replaces whatever it held before the
            // paste.
            Clipboard.SetText(text);
            Key(form, grid, Keys.Control | Keys.V);
        }

        /// <summary>
        /// Saving into a throwaway memory stream serves as a reset point for project.Changed; tests
        /// call it right before the steps whose Changed flag they assert.
        /// </summary>
        static void MarkSaved(Project project) => project.Save(new MemoryStream());

        static T Control<T>(Form dialog, string name) => Ui.Get<T>(dialog, name);

        /// <summary>Answers a properties dialog: fills its controls, then presses OK.</summary>
        static Dialogs Fill(string ok, System.Action<Form> fill) => new Dialogs(f => { fill(f); Ui.Click(f, ok); return DialogResult.OK; });

        /// <summary>
        /// The resource set is looked up in the form's assembly under the current UI culture, so
        /// expected messages match the texts the form itself shows rather than fixed strings.
        /// </summary>
        static string Res(string name) => new System.Resources.ResourceManager("RenvoRo.Properties.Resources", typeof(ProjectForm).Assembly).GetString(name);

        /// <summary>
        /// Both ways of adding a part go through the form handlers; the button and Enter each add
        /// exactly one part.
        /// </summary>
        [Fact]
        public void PartsAreAddedByTheButtonAndByEnterOnTheLastRow()
        {
            using (var form = Start())
            {
                Ui.Click(form, "AddPartButton_Click");
                // Enter is sent while the part just added is the only row, and so also the last
                // row; the second part is expected to be named Part 2.
                Key(form, "gridViewParts", Keys.Return);
                var parts = Project(form).Parts;
                Assert.Equal(new[] { "Part 1", "Part 2" }, parts.Select(p => p.Name));
                // Every new part starts at 100 by 100.
                Assert.All(parts, p => Assert.Equal(new[] { 100d, 100d }, new[] { p.GetSize().Width, p.GetSize().Height }));
                // A row count equal to the part count shows the grid has no extra blank entry row.
                Assert.Equal(2, Grid(form, "gridViewParts").RowCount);
            }
        }

        /// <summary>
        /// Each cell commit must reach the project part and mark the project changed.
        /// </summary>
        [Fact]
        public void TypingIntoThePartsGridChangesTheProjectPart()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                Ui.Click(form, "AddPartButton_Click");
                var project = Project(form);
                MarkSaved(project);
                var grid = Grid(form, "gridViewParts");
                // An empty error text means the grid accepted the value.
                Assert.Equal("", Type(grid, 0, "Name", "Bolt"));
                Assert.Equal("", Type(grid, 0, "Height", "250"));
                Assert.Equal("", Type(grid, 0, "Count", "4"));
                Assert.Equal("", Type(grid, 0, "InStock", "2"));
                // Single also proves that the edits added no part.
                var part = project.Parts.Single();
                Assert.Equal(("Bolt", 4, 2), (part.Name, part.Count, part.CountToStock));
                // Typing a height of 250 changes only the height; the width keeps its default of
                // 100.
                Assert.Equal(new[] { 100d, 250d }, new[] { part.GetSize().Width, part.GetSize().Height });
                Assert.True(project.Changed);
            }
        }

        /// <summary>
        /// Deleting a part that a calculated result uses must ask first; No keeps both part and
        /// result, and Yes removes the part and clears the result.
        /// </summary>
        [Fact]
        public void DeletingAPartUsedByAResultAsksFirstAndClearsTheResult()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddPartButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                // The sheet is enlarged to 1000 by 1000 before the calculation is run.
                Type(Grid(form, "gridViewSheets"), 0, "Height", "1000");
                Type(Grid(form, "gridViewSheets"), 0, "Width", "1000");
                using (new Dialogs())
                    Ui.Click(form, "calculateBtn_Click");
                // The calculation must leave a result, or the question on delete would not be
                // asked.
                Assert.True(project.HasResult());

                Select(Grid(form, "gridViewParts"), 0);
                using (var d = new Dialogs(f => DialogResult.No))
                {
                    Key(form, "gridViewParts", Keys.Delete);
                    // The one message shown is the caption, then ": ", then the warning text, both
                    // looked up from resources.
                    Assert.Equal(new[] { Res("Str_SelroLiaNesting") + ": " + Res("Str_OnRemoveUsedParts") }, d.Shown);
                }
                // With No the part and the result stay.
                Assert.Single(project.Parts);
                Assert.True(project.HasResult());

                // The row stays selected after the refused delete, so the second Delete acts on
                // the same part without a new Select.
                using (new Dialogs(f => DialogResult.Yes))
                    Key(form, "gridViewParts", Keys.Delete);
                Assert.Empty(project.Parts);
                Assert.False(project.HasResult());
                // The grid is rebuilt empty after the deletion.
                Assert.Equal(0, Grid(form, "gridViewParts").RowCount);
            }
        }

        /// <summary>
        /// A single selection edits every field given in the dialog; a multiple selection changes
        /// only the fields set in it and leaves the others, such as names, as they were.
        /// </summary>
        [Fact]
        public void ThePartPropertiesDialogEditsOneOrSeveralParts()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddPartButton_Click");
                Ui.Click(form, "AddPartButton_Click");
                var grid = Grid(form, "gridViewParts");

                Select(grid, 0);
                using (Fill("btnOK_Click", f =>
                {
                    Control<TextBox>(f, "partName").Text = "Plate";
                    Control<TextBox>(f, "partMaterial").Text = "steel";
                    Control<TextBox>(f, "partWidth").Text = "60";
                    // Width 60 is typed while height is left alone, so the part is expected to be
                    // 60 by 100.
                    Control<NumericUpDown>(f, "partCount").Value = 3;
                    // The dialog takes the chosen colour from the button's BackColor.
                    Control<Button>(f, "partColor").BackColor = Color.Red;
                }))
                    Ui.Click(form, "propertiesToolStripMenuItem_Click");
                var first = project.Parts[0];
                Assert.Equal(("Plate", "steel", 3, 60d, 100d), (first.Name, first.MaterialType, first.Count, first.GetSize().Width, first.GetSize().Height));
                // Colours are compared through ToArgb because Color equality also compares names,
                // and a named colour is not equal to the same ARGB value.
                Assert.Equal(Color.Red.ToArgb(), first.Color.GetSystemColor().ToArgb());
                // The grid row is refreshed with the new name after OK.
                Assert.Equal("Plate", grid.Rows[0].Cells["Name"].Value);

                Select(grid, 0, 1);
                // Only the count is set in the multi-edit dialog.
                using (Fill("btnOK_Click", f => Control<NumericUpDown>(f, "partCount").Value = 7))
                    Ui.Click(form, "propertiesToolStripMenuItem_Click");
                Assert.Equal(new[] { 7, 7 }, project.Parts.Select(p => p.Count));
                // The names stay unchanged: Plate from the first edit and the default Part 2.
                Assert.Equal(new[] { "Plate", "Part 2" }, project.Parts.Select(p => p.Name));
            }

            // In a figure project the step angle goes to every selected part.
            using (var form = Start())
            {
                Ui.Click(form, "AddPartButton_Click");
                Ui.Click(form, "AddPartButton_Click");
                Select(Grid(form, "gridViewParts"), 0, 1);
                using (Fill("btnOK_Click", f => Control<NumericUpDown>(f, "partStepAngle").Value = 15))
                    Ui.Click(form, "propertiesToolStripMenuItem_Click");
                // Both selected parts receive a step angle of 15.
                Assert.Equal(new[] { 15d, 15d }, Project(form).Parts.Select(p => p.AngleStep));
            }
        }

        /// <summary>
        /// In multi-edit the allow-turn box starts clear, so it is ticked and then cleared to make
        /// a real change.
        /// </summary>
        [Fact]
        public void UntickingAllowRotationForSeveralFigurePartsTurnsItOffForAll()
        {
            using (var form = Start())
            {
                var project = Project(form);
                // Parts are added to the project directly, without the form, so the grid must be
                // rebuilt by the call after them.
                project.AddPart(new PartDefinition(Data.ProjectFileTests.FigureWithArcAndHole(), PartColor.Red()));
                project.AddPart(new PartDefinition(Data.ProjectFileTests.FigureWithArcAndHole(), PartColor.Red()));
                Ui.Call(form, "UpdatePartsTableView");
                Select(Grid(form, "gridViewParts"), 0, 1);
                // The box starts clear in multi-edit, so it is ticked and then cleared.
                using (Fill("btnOK_Click", f => { Control<CheckBox>(f, "partAllowTurn").Checked = true; Control<CheckBox>(f, "partAllowTurn").Checked = false; }))
                    Ui.Click(form, "propertiesToolStripMenuItem_Click");
                // Clearing allow turn sets DisableTurn on both selected parts.
                Assert.Equal(new[] { true, true }, project.Parts.Select(p => p.DisableTurn));
            }
        }

        /// <summary>
        /// Run for both the figure and the guillotine project kinds.
        /// </summary>
        [Fact]
        public void OkInThePartDialogWithoutChangesKeepsThePart()
        {
            foreach (var newItem in new[] { null, "newGuillotineItem_Click" })
                using (var form = Start(newItem))
                {
                    Ui.Click(form, "AddPartButton_Click");
                    var part = Project(form).Parts[0];
                    // Priority and OverturnAllowed are set on the part directly, not through the
                    // dialog, and must survive an OK that changes nothing.
                    part.Priority = 3;
                    part.OverturnAllowed = true;
                    Select(Grid(form, "gridViewParts"), 0);
                    using (Fill("btnOK_Click", f => { }))
                        Ui.Click(form, "propertiesToolStripMenuItem_Click");
                    // Priority is compared as a uint, and turning stays allowed; count 1 and
                    // OverturnAllowed true show that OK without changes keeps the part's values.
                    Assert.Equal((3u, false, 1, true), (part.Priority, part.DisableTurn, part.Count, part.OverturnAllowed));
                }
        }

        /// <summary>
        /// A rename must reach the parts-on-layout grid as a single item change, not as a reset.
        /// </summary>
        [Fact]
        public void ARenamedPartShowsItsNewNameInThePartsOnLayoutGrid()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                Ui.Click(form, "AddPartButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                // A calculation is needed so that the parts-on-layout grid has a row for the part.
                using (new Dialogs())
                    Ui.Click(form, "calculateBtn_Click");
                var grid = Grid(form, "gridPartsOnLayouts");
                // Events are collected from the grid's binding source, so exactly one ItemChanged
                // event must come from a single committed rename.
                var changes = new System.Collections.Generic.List<ListChangedType>();
                ((BindingSource)grid.DataSource).ListChanged += (s, e) => changes.Add(e.ListChangedType);
                Type(Grid(form, "gridViewParts"), 0, "Name", "Bolt");
                // Assert.Single also fails if the rename raised any further list event.
                Assert.Equal(ListChangedType.ItemChanged, Assert.Single(changes));
                // FormattedValue is checked so that the shown text, not only the bound value,
                // carries the new name.
                Assert.Equal("Bolt", grid.Rows[0].Cells["Name"].FormattedValue);
            }
        }

        /// <summary>
        /// The header box of the Turn column shows whether the rows agree.
        /// </summary>
        [Fact]
        public void TheTurnHeaderFollowsThePartsOnTheClick()
        {
            using (var form = Start())
            {
                Ui.Click(form, "AddPartButton_Click");
                Ui.Click(form, "AddPartButton_Click");
                var grid = Grid(form, "gridViewParts");
                // Only row 0's cell is clicked, twice.
                var cell = grid.Rows[0].Cells["Turn"];
                grid.CurrentCell = cell;
                // After the first click row 0 differs from row 1 and the header shows mixed. After
                // the second the rows agree again and the header shows checked, so new parts start
                // with Turn ticked.
                foreach (var state in new[] { CheckBoxState.MixedNormal, CheckBoxState.CheckedNormal })
                {
                    // A click toggles the box; Mono never raises the dirty-state event, so it is raised here.
                    Ui.Call(cell, "OnContentClick", new DataGridViewCellEventArgs(cell.ColumnIndex, 0));
                    Ui.Call(form, "gridViewParts_CurrentCellDirtyStateChanged", grid, System.EventArgs.Empty);
                    // The header state is read from the header cell's _state member as a nullable
                    // CheckBoxState.
                    Assert.Equal(state, Ui.Get<CheckBoxState?>(grid.Columns["Turn"].HeaderCell, "_state"));
                }
            }
        }

        /// <summary>
        /// A paste without a header row is read by position: name, notation, material, then two
        /// sizes and a count.
        /// </summary>
        [Fact]
        public void PastingPartsAddsTheCopiedRows()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                // The line "Lid, L-1, wood, 40, 30, 2" becomes notation L-1, material wood, height
                // 40, width 30 and count 2. The second row shows that an empty notation is
                // allowed.
                Paste(form, "gridViewParts", "Lid\tL-1\twood\t40\t30\t2\r\nBase\t\twood\t50\t20\t1\r\n");
                var parts = Project(form).Parts;
                Assert.Equal(new[] { "Lid", "Base" }, parts.Select(p => p.Name));
                Assert.Equal(("L-1", "wood", 2, 30d, 40d), (parts[0].Notation, parts[0].MaterialType, parts[0].Count, parts[0].GetSize().Width, parts[0].GetSize().Height));
                // One grid row for each pasted part.
                Assert.Equal(2, Grid(form, "gridViewParts").RowCount);
            }
        }

        /// <summary>
        /// A click on the colour cell opens a colour dialog, and its OK sets the part colour.
        /// </summary>
        [Fact]
        public void TheColourCellSetsThePartColourChosenInTheColourDialog()
        {
            using (var form = Start())
            {
                Ui.Click(form, "AddPartButton_Click");
                var grid = Grid(form, "gridViewParts");
                Select(grid, 0);
                // The current cell is placed on the same row's Name column before the colour
                // column's content click is raised directly.
                grid.CurrentCell = grid.Rows[0].Cells["Name"];
                // Mono's dialog form keeps its ColorDialog in "owner".
                using (new Dialogs(f =>
                {
                    Ui.Get<ColorDialog>(f, "owner").Color = Color.FromArgb(18, 52, 86);
                    return DialogResult.OK;
                }))
                    Ui.Call(form, "gridViewParts_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["Color"].Index, 0));
                // Compared through ToArgb, since a colour built from ARGB values and the part's
                // system colour could differ only by name.
                Assert.Equal(Color.FromArgb(18, 52, 86).ToArgb(), Project(form).Parts[0].Color.GetSystemColor().ToArgb());
            }
        }

        /// <summary>
        /// The simplification menu item is shown for a figure part, and its four items act as a
        /// radio group tied to the part's mode.
        /// </summary>
        [Fact]
        public void TheSimplificationMenuSwitchesAFigurePartBetweenModes()
        {
            using (var form = Start())
            {
                var project = Project(form);
                // A figure part comes from a drawing or another project; here it is added directly.
                project.AddPart(new PartDefinition(Data.ProjectFileTests.FigureWithArcAndHole(), PartColor.Red()) { Name = "bracket" });
                Ui.Call(form, "UpdatePartsTableView");
                Select(Grid(form, "gridViewParts"), 0);
                var part = project.Parts[0];
                // Items and modes are listed in the same order, so index i pairs each menu item
                // with its mode.
                var items = new[] { "noToolStripMenuItem", "segmentsToolStripMenuItem", "arcsToolStripMenuItem", "rectToolStripMenuItem" }
                    .Select(n => Ui.Get<ToolStripMenuItem>(form, n)).ToArray();
                var modes = new[] { PartDefinition.Simplification.None, PartDefinition.Simplification.Segments, PartDefinition.Simplification.Arcs, PartDefinition.Simplification.Rect };

                // The opening handler is called with a null sender; it refreshes the availability
                // and check marks of the menu items.
                Ui.Call(form, "partContextMenuStrip_Opening", null, new CancelEventArgs());
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "simplificationToolStripMenuItem").Available);
                // A new figure part starts with no simplification.
                Assert.Equal(new[] { true, false, false, false }, items.Select(i => i.Checked));

                // The order 1, 2, 3, 0 visits every other mode, each time from a different
                // previous mode, and ends back at None.
                foreach (int i in new[] { 1, 2, 3, 0 })
                {
                    MarkSaved(project);
                    // The mode changes as soon as Checked is set, with no click and no OK step.
                    items[i].Checked = true;
                    Assert.Equal(modes[i], part.GetSimplificationMode());
                    Assert.True(project.Changed);
                    // Rect mode gives the calculation profile one contour; the other modes give
                    // two for this figure.
                    Assert.Equal(i == 3 ? 1 : 2, part.GetCalculationProfile().Contours.Count);
                    Ui.Call(form, "partContextMenuStrip_Opening", null, new CancelEventArgs());
                    // After reopening the menu exactly the chosen item is checked.
                    Assert.Equal(Enumerable.Range(0, 4).Select(j => j == i), items.Select(x => x.Checked));
                }
            }
        }

        /// <summary>
        /// In a linear project the same add paths create sheets of linear size 100.
        /// </summary>
        [Fact]
        public void SheetsAreAddedByTheButtonAndByEnterOnTheLastRow()
        {
            using (var form = Start("newLinearTypeItem_Click"))
            {
                Ui.Click(form, "AddSheetButton_Click");
                Key(form, "gridViewSheets", Keys.Return);
                // Linear sheets are RectangularSheet objects, so the cast succeeds.
                var sheets = Project(form).Sheets.Cast<RectangularSheet>().ToList();
                Assert.Equal(new[] { "Sheet 1", "Sheet 2" }, sheets.Select(s => s.Name));
                Assert.All(sheets, s => Assert.Equal(100d, s.GetLinearSheetSize()));
                Assert.Equal(2, Grid(form, "gridViewSheets").RowCount);
            }
        }

        /// <summary>
        /// Editing a sheet in the grid must leave its defect in place and keep the project's defect
        /// list matching the sheet's.
        /// </summary>
        [Fact]
        public void TypingIntoTheSheetsGridChangesTheSheetAndKeepsItsDefects()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 0);
                // The defect is added before MarkSaved, so the Changed flag asserted later comes
                // from the grid edits alone.
                Ui.Click(form, "AddDefectButton_Click");
                MarkSaved(project);

                var grid = Grid(form, "gridViewSheets");
                Assert.Equal("", Type(grid, 0, "Name", "Plate"));
                Assert.Equal("", Type(grid, 0, "Width", "300"));
                Assert.Equal("", Type(grid, 0, "Count", "5"));
                var sheet = (RectangularSheet)project.Sheets.Single();
                // Only the width was typed, so the length keeps its default of 100.
                Assert.Equal(("Plate", 300d, 100d, 5), (sheet.Name, sheet.Width, sheet.Length, sheet.Count));
                Assert.True(project.Changed);
                // The project's list for the sheet ID and the sheet's own list must agree after
                // the edits.
                Assert.Equal(project.GetDefects(sheet.ID), sheet.GetDefects());
                Assert.Single(sheet.GetDefects());
            }
        }

        /// <summary>
        /// Rows 0 and 2 of three are selected, so only Sheet 2 remains after Delete.
        /// </summary>
        [Fact]
        public void SheetsAreDeletedByTheDelKey()
        {
            using (var form = Start())
            {
                for (int i = 0; i < 3; i++)
                    Ui.Click(form, "AddSheetButton_Click");
                var grid = Grid(form, "gridViewSheets");
                Select(grid, 0, 2);
                Key(form, "gridViewSheets", Keys.Delete);
                Assert.Equal(new[] { "Sheet 2" }, Project(form).Sheets.Select(s => s.Name));
                Assert.Equal(1, grid.RowCount);
            }
        }

        /// <summary>
        /// The sheet dialog changes the fields entered for one sheet, and only the count for
        /// several, without losing a defect.
        /// </summary>
        [Fact]
        public void TheSheetPropertiesDialogEditsOneOrSeveralSheets()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddSheetButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                var grid = Grid(form, "gridViewSheets");
                Select(grid, 0);
                // A defect on the first sheet checks that the dialog keeps it.
                Ui.Click(form, "AddDefectButton_Click");

                Select(grid, 0);
                using (Fill("okButton_Click", f =>
                {
                    Control<TextBox>(f, "sheetName").Text = "Plate";
                    Control<TextBox>(f, "sheetWidth").Text = "250";
                }))
                    Ui.Click(form, "sheetPropertiesToolStripMenuItem_Click");
                var first = (RectangularSheet)project.Sheets[0];
                // The width is set to 250 while the length stays at 100.
                Assert.Equal(("Plate", 250d, 100d), (first.Name, first.Width, first.Length));
                Assert.Single(first.GetDefects());

                Select(grid, 0, 1);
                using (Fill("okButton_Click", f => Control<NumericUpDown>(f, "sheetCount").Value = 6))
                    Ui.Click(form, "sheetPropertiesToolStripMenuItem_Click");
                Assert.Equal(new[] { 6, 6 }, project.Sheets.Select(s => s.Count));
                Assert.Equal(new[] { "Plate", "Sheet 2" }, project.Sheets.Select(s => s.Name));
                // The grid shows the new counts as formatted text.
                Assert.Equal(new[] { "6", "6" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Count"].FormattedValue));
            }
        }

        /// <summary>
        /// In a figure project a width entered for several rectangular sheets goes to each of them.
        /// </summary>
        [Fact]
        public void SeveralRectangularSheetsOfAFigureProjectTakeTheSizeEnteredForAll()
        {
            using (var form = Start())
            {
                Ui.Click(form, "AddSheetButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 0, 1);
                using (Fill("okButton_Click", f => Control<TextBox>(f, "sheetWidth").Text = "250"))
                    Ui.Click(form, "sheetPropertiesToolStripMenuItem_Click");
                Assert.Equal(new[] { 250d, 250d }, Project(form).Sheets.Select(s => ((RectangularSheet)s).Width));
            }
        }

        /// <summary>
        /// The sheet preview must still hold the defect after OK in the properties dialog.
        /// </summary>
        [Fact]
        public void ThePreviewKeepsTheDefectsOfASheetAfterItsPropertiesDialog()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 0);
                Ui.Click(form, "AddDefectButton_Click");
                using (Fill("okButton_Click", f => { }))
                    Ui.Click(form, "sheetPropertiesToolStripMenuItem_Click");
                // The preview's _sheets list holds exactly the one sheet.
                var shown = Assert.Single(Ui.Get<System.Collections.Generic.List<SheetDefinition>>(Ui.Get<SheetControl>(form, "_sheetControl"), "_sheets"));
                Assert.Single(((RectangularSheet)shown).GetDefects());
            }
        }

        /// <summary>
        /// Updating a contour sheet from its drawing counts as a project change.
        /// </summary>
        [Fact]
        public void UpdatingAContourSheetFromItsDrawingMarksTheProjectChanged()
        {
            // A fixed temporary path; the finally block deletes the file whatever the outcome.
            var path = Path.Combine(Path.GetTempPath(), "renvoro-sheet-update.grb");
            var doc = SelroLia.Application.NewDocument();
            // The polygon is the rectangle with corners (0,0), (200,0), (200,100) and (0,100).
            CAD.Sketch.Polygon(doc, 0, 0, 200, 0, 200, 100, 0, 100);
            doc.SaveAs(path);
            try
            {
                using (var form = Start())
                {
                    var project = Project(form);
                    // A contour sheet comes from a drawing; here it is imported directly.
                    using (var importing = new SelroLia.Nesting.CAD.AreasImporting("", Units.mm()))
                        project.AddSheet(importing.ImportAreasAsSheets(path).Single());
                    // The sheet was added directly to the project, so the sheet grid is rebuilt
                    // before its row is selected.
                    Ui.Call(form, "UpdateSheetsTableView");
                    Select(Grid(form, "gridViewSheets"), 0);
                    // The reset comes after the import, so Changed can only come from the update.
                    MarkSaved(project);
                    Ui.Click(form, "updateSheetToolStripMenuItem_Click");
                    Assert.True(project.Changed);
                }
            }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// With a header row, columns are matched by name: Board, pine, width 2000, length 1500 and
        /// count 3.
        /// </summary>
        [Fact]
        public void PastingSheetsAddsTheCopiedRows()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                Paste(form, "gridViewSheets", "Name\tMaterial\tWidth\tLength\tCount\r\nBoard\tpine\t2000\t1500\t3\r\n");
                var sheet = (RectangularSheet)Project(form).Sheets.Single();
                Assert.Equal(("Board", "pine", 2000d, 1500d, 3), (sheet.Name, sheet.MaterialType, sheet.Width, sheet.Length, sheet.Count));
                // The header line does not become a sheet.
                Assert.Equal(1, Grid(form, "gridViewSheets").RowCount);
            }
        }

        /// <summary>
        /// Defects belong to the sheet selected in the sheet grid, here the second sheet.
        /// </summary>
        [Fact]
        public void DefectsAreAddedEditedAndDeletedOnTheSelectedSheet()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddSheetButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 1);
                Ui.Click(form, "AddDefectButton_Click");
                // Enter on the defects grid adds a second defect to the same sheet.
                Key(form, "gridViewDefects", Keys.Return);
                var sheet = project.Sheets[1];
                var defect = project.GetDefects(sheet.ID).First();
                Assert.Equal(2, sheet.GetDefects().Count());
                // The first defect listed starts at 0,0 with size 20 by 20.
                Assert.Equal(new[] { 0d, 0d, 20d, 20d }, new[] { defect.Rectangle.Left, defect.Rectangle.Bottom, defect.Rectangle.Width, defect.Rectangle.Height });

                MarkSaved(project);
                var grid = Grid(form, "gridViewDefects");
                Assert.Equal("", Type(grid, 0, "X", "5"));
                Assert.Equal("", Type(grid, 0, "Width", "30"));
                // X 5 moves the left edge and Width 30 widens it, while bottom and height stay
                // unchanged.
                Assert.Equal(new[] { 5d, 0d, 30d, 20d }, new[] { defect.Rectangle.Left, defect.Rectangle.Bottom, defect.Rectangle.Width, defect.Rectangle.Height });
                Assert.True(project.Changed);

                Select(grid, 0);
                Key(form, "gridViewDefects", Keys.Delete);
                // Delete removes the defect from the project list as well as from the sheet.
                Assert.DoesNotContain(defect, project.GetDefects());
                Assert.Single(sheet.GetDefects());
                Assert.Equal(1, grid.RowCount);
            }
        }

        /// <summary>
        /// Cancelling the row edit after a committed cell must restore the defect's earlier
        /// position in both the grid and the project.
        /// </summary>
        [Fact]
        public void EscOnAnEditedDefectRowBringsTheDefectBack()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 0);
                Ui.Click(form, "AddDefectButton_Click");
                var grid = Grid(form, "gridViewDefects");
                Type(grid, 0, "X", "5");
                // Esc on a row that is no longer in cell edit cancels the row's edit through its
                // binding source, as .NET's grid does; Mono's grid does not pass the key on.
                ((BindingSource)grid.DataSource).CancelEdit();
                // The grid shows 0 again, and the project defect's left edge is 0, not the typed
                // 5.
                Assert.Equal("0", grid.Rows[0].Cells["X"].FormattedValue);
                Assert.Equal(0d, project.GetDefects().Single().Rectangle.Left);
            }
        }

        /// <summary>
        /// Pasted defects are read by position and go to the selected sheet only.
        /// </summary>
        [Fact]
        public void PastingDefectsAddsThemToTheSelectedSheet()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddSheetButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 1);
                Clipboard.SetText("knot\t10\t20\t5\t8\r\ncrack\t30\t40\t2\t60\r\n");
                Ui.Click(form, "pasteDefectsToolStripMenuItem_Click");
                var sheet = project.Sheets[1];
                Assert.Equal(new[] { "knot", "crack" }, sheet.GetDefects().Select(x => x.Name));
                var knot = project.GetDefects(sheet.ID).First();
                // "knot, 10, 20, 5, 8" becomes left 10, bottom 20, height 5 and width 8, so the
                // third pasted value is the height and the fourth the width.
                Assert.Equal(new[] { 10d, 20d, 8d, 5d }, new[] { knot.Rectangle.Left, knot.Rectangle.Bottom, knot.Rectangle.Width, knot.Rectangle.Height });
                Assert.Equal(2, Grid(form, "gridViewDefects").RowCount);
            }
        }

        /// <summary>
        /// In a linear project the length entered in the dialog is stored in Width, while Length
        /// stays at 128; with several sheets each one gets it.
        /// </summary>
        [Fact]
        public void ALinearSheetKeepsItsWidthInThePropertiesDialogAndSeveralGetTheNewLength()
        {
            using (var form = Start("newLinearTypeItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddSheetButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                var grid = Grid(form, "gridViewSheets");
                // The first pass edits sheet 0 alone to 6000, and the second edits both to 4000.
                foreach (var (rows, length) in new[] { (new[] { 0 }, "6000"), (new[] { 0, 1 }, "4000") })
                {
                    Select(grid, rows);
                    using (Fill("okButton_Click", f => Control<TextBox>(f, "sheetHeight").Text = length))
                        Ui.Click(form, "sheetPropertiesToolStripMenuItem_Click");
                    var first = (RectangularSheet)project.Sheets[0];
                    // Width takes the parsed length each time, and Length remains 128.
                    Assert.Equal((double.Parse(length), 128d), (first.Width, first.Length));
                }
                // GetLinearSheetSize returns the value stored in Width, now 4000 on both sheets.
                Assert.Equal(new[] { 4000d, 4000d }, project.Sheets.Select(s => s.GetLinearSheetSize()));
            }
        }

        /// <summary>
        /// A delete that includes a sheet with a defect shows an error and keeps that sheet; the
        /// grid must then match the project's sheets.
        /// </summary>
        [Fact]
        public void ASheetWithDefectsIsNotDeletedAndTheGridStillShowsTheProjectSheets()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                var grid = Grid(form, "gridViewSheets");
                for (int i = 0; i < 3; i++)
                    Ui.Click(form, "AddSheetButton_Click");
                Select(grid, 1);
                // Only the middle sheet gets a defect before all three rows are selected.
                Ui.Click(form, "AddDefectButton_Click");
                Select(grid, 0, 1, 2);
                using (var d = new Dialogs())
                {
                    Key(form, "gridViewSheets", Keys.Delete);
                    Assert.Equal(new[] { Res("Str_SelroLiaNesting") + ": " + Res("Str_DeleteBilletWithDefectErr") }, d.Shown);
                }
                Assert.Contains("Sheet 2", project.Sheets.Select(s => s.Name));
                // Whatever else was deleted, the grid rows must list the same names, in the same
                // order, as the project.
                Assert.Equal(project.Sheets.Select(s => s.Name), grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Name"].Value));
            }
        }

        /// <summary>
        /// Each refused value leaves its grid's resource message and keeps the old value.
        /// </summary>
        [Fact]
        public void TheGridsRefuseEmptyNegativeAndWrongNumbersWithTheirMessage()
        {
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                Ui.Click(form, "AddPartButton_Click");
                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 0);
                Ui.Click(form, "AddDefectButton_Click");
                var cases = new[]
                {
                    ("gridViewParts", "Height", "", "Str_CheckPartSize"), ("gridViewParts", "Width", "-5", "Str_CheckPartSize"),
                    ("gridViewParts", "Width", "0", "Str_CheckPartSize"), ("gridViewParts", "Count", "0", "Str_CheckCountDetails"),
                    ("gridViewParts", "Count", "1.5", "Str_CheckCountDetails"), ("gridViewParts", "InStock", "-1", "Str_CheckCountDetailsInStock"),
                    ("gridViewSheets", "Height", "", "Str_CheckSheetSize"), ("gridViewSheets", "Width", "-1", "Str_CheckSheetSize"),
                    ("gridViewSheets", "Count", "-3", "Str_CheckCountDetails"), ("gridViewDefects", "X", "-1", "Str_NotCorrectPositionDefect"),
                    ("gridViewDefects", "Height", "abc", "Str_NotCorrectPositionDefect"),
                };
                // Every case edits row 0 of its grid; Type cancels a refused edit, so the cases do
                // not affect each other.
                foreach (var (grid, column, text, message) in cases)
                    Assert.Equal(Res(message), Type(Grid(form, grid), 0, column, text));

                var part = project.Parts[0];
                var sheet = (RectangularSheet)project.Sheets[0];
                var defect = project.GetDefects().Single().Rectangle;
                // The values expected after the refusals are the defaults: part 100 by 100 with
                // count 1 and stock 0, sheet 100 by 100 with count 1, and defect at left 0 with
                // size 20 by 20.
                Assert.Equal(new[] { 100d, 100d, 1, 0, 100, 100, 1, 0, 20, 20 }, new[] { part.GetSize().Width, part.GetSize().Height, part.Count, part.CountToStock,
                    sheet.Width, sheet.Length, sheet.Count, defect.Left, defect.Width, defect.Height });
            }
        }

        /// <summary>
        /// Pasted rows are read by header names or by position, and a row with a bad size or count
        /// is left out.
        /// </summary>
        [Fact]
        public void PastedRowsAreReadByHeaderOrByPositionAndBadRowsAreLeftOut()
        {
            using (var form = Start("newLinearTypeItem_Click"))
            {
                var project = Project(form);
                // Only Bar is kept: x is not a length, and counts 0 and -2 are refused. The linear
                // part takes 1200 as its length.
                Paste(form, "gridViewParts", "Bar\tB-1\tsteel\t1200\t3\nBad\t\t\tx\t1\nNone\t\t\t500\t0\nLess\t\t\t500\t-2\n");
                var bar = project.Parts.Single();
                Assert.Equal(("Bar", "B-1", "steel", 1200d, 3, true), (bar.Name, bar.Notation, bar.MaterialType, bar.GetLinearPartSize(), bar.Count, bar.IsLinearPart));

                // With a header the columns can come in any order; the row with -1 is left out,
                // and a count not given defaults to 1.
                Paste(form, "gridViewSheets", "Length\tName\n6000\tStock\n-1\tNegative\n");
                var stock = project.Sheets.Single();
                Assert.Equal(("Stock", 6000d, 1), (stock.Name, stock.GetLinearSheetSize(), stock.Count));
            }
            using (var form = Start("newGuillotineItem_Click"))
            {
                var project = Project(form);
                // Header order Count, Width, Height, Name is read by name, so Lid is 30 by 40 with
                // count 2.
                Paste(form, "gridViewParts", "Count\tWidth\tHeight\tName\n2\t30\t40\tLid\n");
                // A header without sizes adds no part, so Lid remains the only one.
                Paste(form, "gridViewParts", "Name\tNotation\nA\tB\n");
                var lid = project.Parts.Single();
                Assert.Equal(("Lid", 2, 30d, 40d), (lid.Name, lid.Count, lid.GetSize().Width, lid.GetSize().Height));

                Ui.Click(form, "AddSheetButton_Click");
                Select(Grid(form, "gridViewSheets"), 0);
                // A defect row of only four values without a header is refused.
                Clipboard.SetText("knot\t10\t20\t5\n");
                using (var d = new Dialogs())
                {
                    Ui.Click(form, "pasteDefectsToolStripMenuItem_Click");
                    // The shown text has an empty caption before ": " and the copied-lines
                    // message.
                    Assert.Equal(new[] { ": " + Res("Str_CheckCopiedLinesMsg") }, d.Shown);
                }
                // The same kind of data with a header naming all five columns is accepted.
                Clipboard.SetText("Name\tX\tY\tLength\tWidth\nknot\t1\t2\t3\t4\n");
                Ui.Click(form, "pasteDefectsToolStripMenuItem_Click");
                Assert.Equal(new[] { "knot" }, project.GetDefects().Select(x => x.Name));
            }
        }
    }
}
