/*
 * Event handlers for the project window: form lifecycle, starting a calculation, adding and
 * deleting parts, sheets and defects, editing nesting parameters, exporting results and importing
 * parts or sheets from files. Most parameter handlers share one guard pattern: they act only when
 * the project has the matching nesting type and `_updateProjectParamaters` is set. They then write
 * the control's value into `_currentProject` and mark it changed through `SetChanged`. Add and
 * delete handlers change `_currentProject` first and then rebuild or trim the bound grids, so the
 * tables always mirror the project model. Export and import store shared settings in
 * `s_lastUsedExportSettings` and reload the whole project view after an import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using SelroLia;
namespace RenvoRo
{
    using SelroLia.Nesting.Core;
    using SelroLia.Nesting.Data;
    using SelroLia.Nesting.DOCs;
    using SelroLia.Nesting.UI;
    using SelroLia.Nesting.CAD;
    using Properties;
    using Extensions;

    public partial class ProjectForm : Form, INotifiable
    {
        /// <summary>
        /// Restores the window position saved earlier; the plugin-mode closing path below stores it
        /// through `SaveWindowPosition`.
        /// </summary>
        private void ProjectForm_Load(object sender, EventArgs e)
        {
            LoadWindowPosition();
        }

        /// <summary>
        /// Two closing modes. When `_createdByPlugin` is set, the form is only hidden and the close
        /// is cancelled, so the same instance and its project stay alive for the next time it is
        /// shown. Otherwise closing really ends the form after the save prompt.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_createdByPlugin)
            {
                Hide();
                // Cancelling here keeps the window from being disposed; `SaveWindowPosition` still
                // runs so the hidden form reopens where it was.
                e.Cancel = true;

                SaveWindowPosition();

                return;
            }

            // Standalone, closing ends the program, so unsaved changes are offered for saving.
            if (!AskForSave())
            {
                // `AskForSave` returning false means the user chose not to close, for example by
                // cancelling the save prompt, so the form stays open.
                e.Cancel = true;
                return;
            }

            // Only reached in standalone mode with the save question settled; the base call raises
            // the `FormClosing` event to any other subscribers.
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The base call runs first so `FormClosed` subscribers see the form closed before the DOCs
        /// connection is dropped. The gateway is only touched when `DOCsGateway.DOCsEnable` is set.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (DOCsGateway.DOCsEnable)
                DOCsGateway.Instance.Disconnect();
        }

        #region Calculation

        /// <summary>
        /// Dispatches on the project's nesting type. Linear and guillotine calculations run
        /// synchronously and their result is shown at once. The figure (any-shape) case starts an
        /// `AnyShapeWorker` and returns immediately, so `ShowResult` is not called here for that
        /// type. Nothing runs when `CheckInput` rejects the current input.
        /// </summary>
        private void calculateBtn_Click(object sender, EventArgs e)
        {
            if (!CheckInput())
                return;

            if (_currentProject.IsLinearType())
            {
                _currentProject.CalculateForLinearTyp();
                ShowResult();
            }
            else
                if (_currentProject.IsGuillotineType())
                {
                    _currentProject.CalculateForGuillotineTyp();
                    ShowResult();
                }
                else
                    if (_currentProject.IsFigureType())
                    {
                        // The worker receives this form, which implements `INotifiable`, as its
                        // target for notifications.
                        AnyShapeWorker worker = new AnyShapeWorker(this);

                        // A progress form left from an earlier run is disposed before a new one
                        // replaces it, so only one exists at a time.
                        if (_progressForm != null)
                        {
                            _progressForm.Dispose();
                            _progressForm = null;
                        }

                        // The progress form's stop action calls `worker.Stop`, which is how the
                        // user cancels a running any-shape calculation.
                        _progressForm = new ProgressForm(() => worker.Stop()) { StartPosition = FormStartPosition.Manual };
                        // Centres the progress form over this window. For example, with this form
                        // at X=100 and width 800, and a progress form of width 300, X becomes 100
                        // + (800 − 300) / 2 = 350; Y is worked out the same way.
                        _progressForm.Location = new System.Drawing.Point(Location.X + (Width - _progressForm.Width) / 2, Location.Y + (Height - _progressForm.Height) / 2);
                        _progressForm.Show(this);

                        // `_calcInProgress` and the running state are set before `worker.Run`, so
                        // they are already in place when the worker starts.
                        _calcInProgress = true;
                        _progressForm.SetRunningState();

                        worker.Run(_currentProject);
                    }
        }

        #endregion Calculation

        #region Event handlers

        #region Part settings event handlers

        /// <summary>
        /// In linear projects the gap is kept in `GuillotineParams`. `ParseNumbers.GetDouble` falls
        /// back to the current gap, so text that does not parse leaves the value as it was. The
        /// project is then not marked changed, because changes are flagged only when the value
        /// actually differs.
        /// </summary>
        private void linGap_TextChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsLinearType())
                return;

            if (!_updateProjectParamaters)
                return;

            double oldValue = _currentProject.GuillotineParams.Gap;

            _currentProject.GuillotineParams.Gap = ParseNumbers.GetDouble(linGap.Text, _currentProject.GuillotineParams.Gap); 

            if (oldValue != _currentProject.GuillotineParams.Gap)
                _currentProject.SetChanged();
        }

        /// <summary>
        /// Unlike the gap handler, this marks the project changed on every accepted text change,
        /// even when the parsed offset equals the old one.
        /// </summary>
        private void linOffset_TextChanged(object sender, EventArgs e)
        {
            if (!_updateProjectParamaters)
                return;

            if (!_currentProject.IsLinearType())
                return;

            _currentProject.GuillotineParams.Offset = ParseNumbers.GetDouble(linOffset.Text, _currentProject.GuillotineParams.Offset); 
            _currentProject.SetChanged();
        }

        /// <summary>
        /// A new linear part starts with length 100 and count 1; any other project type gets a
        /// 100×100 rectangle with count 1. The name joins the localized detail label with the next
        /// part ID from the project.
        /// </summary>
        private void AddPartButton_Click(object sender, EventArgs e)
        {
            PartDefinition part = null;

            if (_currentProject.IsLinearType())
                part = PartDefinition.CreateLinearPart("", 100d, 1);
            else
                part = PartDefinition.CreateRectangularPart("", 100d, 100d, 1);

            part.Name = string.Format("{0} {1}", Resources.Str_Detail, _currentProject.GetNewPartID());

            // `AddPart` reports whether the project accepted the part. Only then is the table
            // rebuilt and the new last row put into dimension editing.
            if (part != null && _currentProject.AddPart(part))
            {
                UpdatePartsTableView();
                HighlightLastPartAndStartEditDims();
            }
        }

        /// <summary>
        /// Works in two passes over the selected rows. The first pass only asks whether any
        /// selected part already appears in a layout of any calculated result, and stops at the
        /// first hit. If one does and the user agrees, all results are cleared, so no layout is
        /// left that refers to a removed part. The second pass removes the parts from the project
        /// and collects their row indexes.
        /// </summary>
        private void DeletePartButton_Click(object sender, EventArgs e)
        {
            int count = gridViewParts.SelectedRows.Count;
            if (count == 0)
                return;

            List<int> rows = new List<int>(count);

            bool thereIsUsedPart = false;

            foreach (DataGridViewRow row in gridViewParts.SelectedRows)
            {
                PartDefinitionProxy partProxy = (row.DataBoundItem as PartDefinitionProxy);

                if (partProxy != null && _currentProject != null && _currentProject.Results.Any(res => res.Layouts.Any(layout => layout.CountPartsById(partProxy.GetPartID()) > 0)))
                {
                    thereIsUsedPart = true;
                    break;
                }
            }

            if (thereIsUsedPart)
            {
                // Answering No cancels the whole delete, and nothing has been removed at that
                // point.
                if (MessageBox.Show(Resources.Str_OnRemoveUsedParts, Resources.Str_SelroLiaNesting, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;

                // Results are cleared only on confirmation; deleting parts that no layout uses
                // keeps the existing results.
                ClearResult();
            }

            foreach (DataGridViewRow row in gridViewParts.SelectedRows)
            {
                PartDefinitionProxy partProxy = (row.DataBoundItem as PartDefinitionProxy);

                if (partProxy != null)
                {
                    rows.Add(row.Index);
                    _currentProject.RemovePart(partProxy.GetPartID());
                }
            }

            // Rows are removed from the highest index down, so each removal leaves the indexes
            // still to be removed valid. For example, for rows 2 and 5, removing 2 first would
            // shift row 5 to index 4.
            rows.Sort((int a, int b) => { return b.CompareTo(a); });        //  Reverse sorting

            foreach (var row in rows)
                gridViewParts.Rows.RemoveAt(row);

            UpdatePartsTableView();

            gridViewParts.ClearSelection();

            // After the reverse sort, `rows[0]` is the highest removed index. The row that now
            // sits at that position is selected, if the grid still has that many rows, so the
            // selection stays near the deleted block.
            int firstSelectedIndex = rows[0];

            if (gridViewParts.Rows.Count > firstSelectedIndex)
            {
                gridViewParts.Rows[firstSelectedIndex].Selected = true;
                gridViewParts.CurrentCell = gridViewParts.Rows[firstSelectedIndex].Cells[0];
            }
        }

        #endregion Part settings event handlers

        #region Sheet settings event handlers

        /// <summary>
        /// Linear sheets get a single dimension of `_defaultSize`; other types get a square of
        /// `_defaultSize` per side. The name joins the localized billet label with the next sheet
        /// ID.
        /// </summary>
        private void AddSheetButton_Click(object sender, EventArgs e)
        {
            SheetDefinition billet = null;

            if (_currentProject.IsLinearType())
                billet = RectangularSheet.CreateLinearSheet(_defaultSize);
            else
                billet = new RectangularSheet(_defaultSize, _defaultSize);

            billet.Name = string.Format("{0} {1}", Resources.Str_Billet, _currentProject.GetNewSheetID());

            // `AddSheet` returns the added sheet, or null when it is rejected; only a non-null
            // result refreshes the table and starts editing the new row.
            if (billet != null && _currentProject.AddSheet(billet) != null)
            {
                UpdateSheetsTableView();
                HighlightLastSheetAndStartEditDims();
            }
        }

        /// <summary>
        /// The selected rows can be bound to two proxy kinds. Two-dimensional sheets are identified
        /// through `GetObjectID` and linear sheets through `GetSheetID`, and each sheet is removed
        /// from the project as it is visited. Row removal and reselection then follow the same
        /// reverse-order scheme as part deletion.
        /// </summary>
        private void DeleteSheetButton_Click(object sender, EventArgs e)
        {
            int count = gridViewSheets.SelectedRows.Count;
            if (count == 0)
                return;

            List<int> rows = new List<int>(count);

            foreach (DataGridViewRow row in gridViewSheets.SelectedRows)
            {
                TwoDimSheetProxy twodim = (row.DataBoundItem as TwoDimSheetProxy);
                if (twodim != null)
                {
                    // In guillotine projects a sheet that still carries defects cannot be removed;
                    // the whole delete stops at the first such sheet. Sheets visited earlier in
                    // the loop have already been removed from the project, so the table is
                    // refreshed to drop their rows.
                    if (_currentProject.IsGuillotineType() && _currentProject.HasAnyDefects(twodim.GetObjectID()))
                    {
                        ShowErrorBox(Resources.Str_DeleteBilletWithDefectErr);
                        UpdateSheetsTableView();
                        return;
                    }

                    rows.Add(row.Index);
                    _currentProject.RemoveSheet(twodim.GetObjectID());
                }

                LinearSheetProxy linear = (row.DataBoundItem as LinearSheetProxy);
                if (linear != null)
                {
                    rows.Add(row.Index);
                    _currentProject.RemoveSheet(linear.GetSheetID());
                }
            }

            // Highest index first, so earlier removals do not shift the rows still to be removed.
            rows.Sort((int a, int b) => { return b.CompareTo(a); });        //  Reverse sorting

            foreach (var row in rows)
                gridViewSheets.Rows.RemoveAt(row);

            UpdateSheetsTableView();

            gridViewSheets.ClearSelection();

            // Reselects whatever row now occupies the highest removed index, when the grid still
            // reaches that far.
            int firstSelectedIndex = rows[0];

            if (gridViewSheets.Rows.Count > firstSelectedIndex)
            {
                gridViewSheets.Rows[firstSelectedIndex].Selected = true;
                gridViewSheets.CurrentCell = gridViewSheets.Rows[firstSelectedIndex].Cells[0];
            }
        }

        #endregion Sheet settings event handlers

        #region Defect settings event handlers

        /// <summary>
        /// A defect is always added to the first selected sheet, as a 20×20 rectangle at (0, 0).
        /// The defect table is then reloaded for that sheet only, and the sheet preview is redrawn
        /// so the new defect shows before its row is put into editing.
        /// </summary>
        private void AddDefectButton_Click(object sender, EventArgs e)
        {
            IEnumerable<SheetDefinition> selectedSheets = GetSelectedSheets();
            if (selectedSheets.Count() == 0)
                return;

            SheetDefinition sheet = selectedSheets.First();

            if (sheet == null)
                return;

            _currentProject.AddDefect(new SelroLia.Nesting.Data.Defect(sheet.ID, 0d, 0d, 20d, 20d));

            LoadDefectsIntoTable(sheet.ID);

            _sheetControl.ShowSheet(sheet, _currentProject.IsLinearType());

            HighlightLastDefectAndStartEditDims();
        }

        /// <summary>
        /// The selected defect is removed only when it belongs to the selected sheet. Otherwise the
        /// handler does nothing, so a defect row cannot remove a defect from a different sheet.
        /// </summary>
        private void DeleteDefectButton_Click(object sender, EventArgs e)
        {
            IEnumerable<SheetDefinition> selectedSheets = GetSelectedSheets();
            if (selectedSheets.Count() == 0)
                return;

            SheetDefinition sheet = selectedSheets.First();

            if (sheet == null)
                return;

            SelroLia.Nesting.Data.Defect defect = GetSelectedDefect();

            if (defect == null)
                return;

            if (defect.SheetID != sheet.ID)
                return;

            // The row index is read before the table is reloaded, because reloading replaces the
            // rows. It is used afterwards to select the row that moved into the same position.
            int row = gridViewDefects.SelectedRows[0].Index;

            _currentProject.RemoveDefect(defect);

            LoadDefectsIntoTable(sheet.ID);
            _sheetControl.ShowSheet(sheet, _currentProject.IsLinearType());

            gridViewDefects.ClearSelection();

            if (gridViewDefects.Rows.Count > row)
            {
                gridViewDefects.Rows[row].Selected = true;
                gridViewDefects.CurrentCell = gridViewDefects.Rows[row].Cells[0];
            }
        }

        #endregion Defect settings event handlers

        #region Export event handlers

        /// <summary>
        /// Builds the starting export settings, lets the user edit them in `ExportToCadForm` and
        /// then exports in one of three ways: into the active CAD document, into a new .grb file
        /// that is saved and opened, or, when `_exportToFile` is off, into a document handed back
        /// through `_exportResult` before the form closes.
        /// </summary>
        private void toSELROLIABtn_Click(object sender, EventArgs e)
        {
            ExportSettings exportSettings = null;

            // `s_lastUsedExportSettings` is static, so the last successful export settings carry
            // over between projects and form instances. A copy is edited, so the stored settings
            // stay as they were if the dialog is cancelled.
            if (s_lastUsedExportSettings != null)
            {
                exportSettings = new ExportSettings(s_lastUsedExportSettings);

                if (!string.IsNullOrEmpty(exportSettings.ReportFilepath))
                {
                    string path = Path.GetDirectoryName(exportSettings.ReportFilepath);
                    // Keeps the previous report folder but names the report after the current
                    // project. For example, `reports\old.xml` for project `Box` becomes
                    // `reports\Box.xml`; when the old path has no directory, the result is just
                    // `Box.xml`.
                    string filePath = path + (string.IsNullOrEmpty(path) ? "" : "\\") + _currentProject.Name + ".xml";
                    exportSettings.ReportFilepath = filePath;
                }
            }
            else
            {
                // Without earlier export settings, the project's own settings object is passed to
                // the dialog directly, not a copy.
                exportSettings = _currentProject.Settings.ExportSettings;
            }

            using (ExportToCadForm exportForm = new ExportToCadForm(exportSettings, _currentProject.ProjectType, SelroLia.Nesting.CAD.CadPrototypesList.List.GetPrototypesNames()))
            {
                exportForm.StartPosition = FormStartPosition.CenterParent;

                if (exportForm.ShowDialog() != DialogResult.OK)
                    return;

                exportSettings = exportForm.GetExportSettings();
            }

            if (exportSettings == null)
                return;

            // When the form does not export to a file, generating in the active document is
            // switched off whatever the dialog returned, so that export always goes through the
            // `_exportResult` path below.
            if (!_exportToFile)
                exportSettings.GenerateInActiveDocument = false;

            if (exportSettings.GenerateInActiveDocument)
            {
                // Both an active document and an active page must exist before anything is
                // generated into them; either one missing stops the export with a message.
                if (SelroLia.Application.ActiveDocument == null)
                {
                    ShowErrorBox(Resources.Str_MissingActiveDocumentErr);
                    return;
                }

                if (SelroLia.Application.ActiveDocument.ActivePage == null)
                {
                    ShowErrorBox(Resources.Str_MissingActivePageErr);
                    return;
                }
            }

            if (exportSettings.GenerateInActiveDocument)
            {
                Export activeDocumentExport = new Export(exportSettings, _currentProject.ProjectType, GetProjectUnits(), "");
                if (activeDocumentExport.ExportProjectResults(_currentProject))
                {
                    // Only a successful export stores copies of the settings, in the project and
                    // as the shared last-used settings, so later edits to one do not change the
                    // others.
                    _currentProject.Settings.ExportSettings = new ExportSettings(exportSettings);
                    s_lastUsedExportSettings = new ExportSettings(exportSettings);

                    return;
                }

                ShowErrorBox(Resources.Str_ExportError);
                return;
            }

            string filepath = null;
            if (_exportToFile)
            {
                // The suggested file name comes from the project file name with a .grb extension
                // when the project has been saved. Otherwise it comes from the project name with
                // `:`, `\` and `/` removed and spaces trimmed. With neither, no name is suggested.
                SaveFileDialog sfd = new SaveFileDialog()
                {
                    Filter = Resources.Str_CADDocumentFilter + "|*.grb",
                    RestoreDirectory = true
                };

                if (string.IsNullOrEmpty(_projectFilepath))
                {
                    if (!string.IsNullOrEmpty(_currentProject.Name))
                        sfd.FileName = _currentProject.Name.Replace(":", "").Replace("\\", "").Replace("/", "").Trim() + ".grb";
                }
                else
                    sfd.FileName = Path.ChangeExtension(Path.GetFileName(_projectFilepath), "grb");

                if (sfd.ShowDialog() != DialogResult.OK)
                    return;

                filepath = sfd.FileName;
            }

            // `filepath` is still null here when `_exportToFile` is off.
            Export export = new Export(exportSettings, _currentProject.ProjectType, GetProjectUnits(), filepath);
            if (!export.ExportProjectResults(_currentProject))
            {
                ShowErrorBox(Resources.Str_ExportError);
                return;
            }

            // In this mode the exported document is kept in `_exportResult` and the form is
            // closed, which in plugin mode only hides it. The settings are not stored on this
            // path.
            if (!_exportToFile)
            {
                _exportResult = export.Document;
                Close();
                return;
            }

            // The file is saved and closed first; the settings are stored and the file is reopened
            // in the application only when saving succeeds.
            if (!export.SaveAndClose())
            {
                ShowErrorBox(Resources.Str_NotSaveFileErr);
                return;
            }

            _currentProject.Settings.ExportSettings = new ExportSettings(exportSettings);
            s_lastUsedExportSettings = new ExportSettings(exportSettings);

            SelroLia.Application.OpenDocument(filepath);
        }

        #endregion Export event handlers

        #region Guillotine events

        /// <summary>
        /// A new minimum business waste size changes which leftovers count as reusable rests, so
        /// the guillotine rests are evaluated again right after the value is stored.
        /// </summary>
        private void linMinimalBusinessWasteSize_TextChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsLinearType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.GuillotineParams.MinBusinessWasteSize = ParseNumbers.GetDouble(linMinimalBusinessWasteSize.Text, _currentProject.GuillotineParams.MinBusinessWasteSize);
            _currentProject.SetChanged();

            EvaluateRests.EvaluateGuillotineRests(_currentProject);
            _currentProject.SetChanged();
        }

        #endregion Guillotine events

        #region Import from file events

        /// <summary>
        /// The CAD document filter is offered only when `_hasAPI` is set and the project is not
        /// linear. Then the document filter is index 1 and the project filter index 2. Otherwise
        /// only the project filter exists, at index 1. In that case `filterIndexTFDoc` stays 0,
        /// which the one-based `OpenFileDialog.FilterIndex` never equals, so the CAD branch cannot
        /// be taken. Several files may be chosen, and the project view is reloaded at the end in
        /// either branch.
        /// </summary>
        private void ImportPartFromFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            int filterIndexTFDoc = 0;
            int filterIndexTFProject = 0;

            if (_hasAPI && !_currentProject.IsLinearType())
            {
                ofd.Filter = Resources.Str_CADDocumentFilter + "|*.grb|" + Resources.Str_RenvoRoProjectFilter + "|*.renvoro";
                filterIndexTFDoc = 1;
                filterIndexTFProject = 2;
            }
            else
            {
                ofd.Filter = Resources.Str_RenvoRoProjectFilter + "|*.renvoro";
                filterIndexTFProject = 1;
            }

            ofd.RestoreDirectory = true;
            ofd.Multiselect = true;

            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            if (ofd.FilterIndex == filterIndexTFDoc)
            {
                // Parts are read from hatched areas on the configured parts layer. The auxiliary
                // line and text layer names and the project's unit are also passed to the
                // importer.
                using (AreasImporting areasImporting = new AreasImporting(_currentProject.Settings.ImportLayerNameForParts, _currentProject.Settings.ImportLayerNameForAuxLines, _currentProject.Settings.ImportLayerNameForAuxTexts, Units.GetUnit(_currentProject.Settings.UnitNotation)))
                {
                    foreach (string filePath in ofd.FileNames)
                    {
                        if (areasImporting == null)
                            continue;

                        try
                        {
                            List<PartDefinition> parts = areasImporting.ImportAreasAsParts(filePath);

                            // A file that yields no parts produces an information message naming
                            // it. An `ApplicationException` for one file shows an error and the
                            // loop goes on with the next file.
                            if (parts.Count == 0)
                            {
                                ShowInfoBox(string.Format(Resources.Str_NotFitHatchMsg, filePath));
                            }
                            else
                            {
                                parts.ForEach(p =>
                                {
                                    _currentProject.AddPart(p);
                                });
                            }
                        }
                        catch (ApplicationException)
                        {
                            ShowErrorBox(Resources.Str_AreaImportError);
                        }
                    }
                }
            }
            else if (ofd.FilterIndex == filterIndexTFProject)
            {
                foreach (string filePath in ofd.FileNames)
                {
                    // Skips the file when it is the project currently open, compared by full path
                    // ignoring case. An unsaved project has no path, so every chosen file is
                    // imported.
                    if (!(string.IsNullOrEmpty(_projectFilepath) || !string.Equals(Path.GetFullPath(filePath), Path.GetFullPath(_projectFilepath), StringComparison.OrdinalIgnoreCase)))
                        continue;

                    ImportPartsFromProject importPartsFromProject = new ImportPartsFromProject(filePath);

                    // Only compatible sources contribute parts: a linear project takes parts only
                    // from linear-cutting projects, while figure and guillotine projects take them
                    // from any project that is not linear cutting.
                    if (_currentProject.IsLinearType())
                    {
                        if (importPartsFromProject.ProjectType != ProjectNestingType.LinearCutting)
                            continue;

                        foreach (var part in importPartsFromProject.Parts)
                            _currentProject.AddPart(part);
                    }
                    else if (_currentProject.IsFigureType())
                    {
                        if (importPartsFromProject.ProjectType == ProjectNestingType.LinearCutting)
                            continue;

                        foreach (var part in importPartsFromProject.Parts)
                            _currentProject.AddPart(part);
                    }
                    else if (_currentProject.IsGuillotineType())
                    {
                        if (importPartsFromProject.ProjectType == ProjectNestingType.LinearCutting)
                            continue;

                        foreach (PartDefinition part in importPartsFromProject.Parts)
                            _currentProject.AddPart(part);
                    }
                }
            }

            // Reloading the whole project refreshes every table with the imported items.
            LoadProject(_currentProject, false);
        }

        /// <summary>
        /// Same flow as part import, except that the CAD document filter is offered only for figure
        /// projects with `_hasAPI` set. Sheets come from the configured sheets layer.
        /// </summary>
        private void ImportSheetFromFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            int filterIndexTFDoc = 0;
            int filterIndexTFProject = 0;

            if (_hasAPI && _currentProject.IsFigureType())
            {
                ofd.Filter = Resources.Str_CADDocumentFilter + "|*.grb|" + Resources.Str_RenvoRoProjectFilter + "|*.renvoro";
                filterIndexTFDoc = 1;
                filterIndexTFProject = 2;
            }
            else
            {
                ofd.Filter = Resources.Str_RenvoRoProjectFilter + "|*.renvoro";
                filterIndexTFProject = 1;
            }

            ofd.RestoreDirectory = true;
            ofd.Multiselect = true;

            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            if (ofd.FilterIndex == filterIndexTFDoc)
            {
                using (AreasImporting areasImporting = new AreasImporting(_currentProject.Settings.ImportLayerNameForSheets, Units.GetUnit(_currentProject.Settings.UnitNotation)))
                {
                    foreach (string filePath in ofd.FileNames)
                    {
                        if (areasImporting == null)
                            continue;

                        try
                        {
                            List<SheetDefinition> sheetDef = areasImporting.ImportAreasAsSheets(filePath);

                            if (sheetDef.Count == 0)
                            {
                                ShowInfoBox(string.Format(Resources.Str_NotFitHatchMsg, filePath));
                            }
                            else
                            {
                                // Each imported area becomes a sheet through `AddSheet`; its
                                // return value is not checked on this path.
                                sheetDef.ForEach(S =>
                                {
                                    _currentProject.AddSheet(S);
                                });
                            }
                        }
                        catch (ApplicationException)
                        {
                            ShowErrorBox(Resources.Str_AreaImportError);
                        }
                    }
                }
            }
            else if (ofd.FilterIndex == filterIndexTFProject)
            {
                foreach (string filePath in ofd.FileNames)
                {
                    // The currently open project file is skipped, with the same full-path,
                    // case-insensitive comparison as in part import.
                    if (!(string.IsNullOrEmpty(_projectFilepath) || !string.Equals(Path.GetFullPath(filePath), Path.GetFullPath(_projectFilepath), StringComparison.OrdinalIgnoreCase)))
                        continue;

                    ImportSheetsFromProject importSheetsFromProject = new ImportSheetsFromProject(filePath);

                    // Sheet compatibility is stricter than for parts. Linear projects take sheets
                    // only from linear-cutting projects, figure projects from any non-linear
                    // project, and guillotine projects only from guillotine-cutting projects.
                    if (_currentProject.IsLinearType())
                    {
                        if (importSheetsFromProject.ProjectType == ProjectNestingType.LinearCutting)
                        {
                            foreach (var sheet in importSheetsFromProject.Sheets)
                                _currentProject.AddSheet(sheet);
                        }
                    }
                    else
                        if (_currentProject.IsFigureType())
                        {
                            if (importSheetsFromProject.ProjectType != ProjectNestingType.LinearCutting)
                            {
                                foreach (var sheet in importSheetsFromProject.Sheets)
                                    _currentProject.AddSheet(sheet);
                            }
                        }
                        else
                            if (_currentProject.IsGuillotineType())
                            {
                                if (importSheetsFromProject.ProjectType == ProjectNestingType.GuillotineCutting)
                                {
                                    foreach (SheetDefinition sheet in importSheetsFromProject.Sheets)
                                    {
                                        // Defects are looked up by the sheet's ID in the source
                                        // project but re-created with the ID of the sheet returned
                                        // by `AddSheet`, so they attach to the sheet as it exists
                                        // in this project.
                                        SheetDefinition sheetDef = _currentProject.AddSheet(sheet);

                                        IEnumerable<SelroLia.Nesting.Data.Defect> defects = importSheetsFromProject.GetDefectsBySheetId(sheet.ID);
                                        foreach (SelroLia.Nesting.Data.Defect defect in defects)
                                            _currentProject.AddDefect(new SelroLia.Nesting.Data.Defect(defect.Name, sheetDef.ID, defect.Rectangle.Left, defect.Rectangle.Bottom, defect.Rectangle.Height, defect.Rectangle.Width));
                                    }
                                }
                            }
                }
            }

            LoadProject(_currentProject, false);
        }

        #endregion Import from file events

        #region Ру events

        /// <summary>
        /// Stores whether smaller parts may be nested inside the openings of larger ones in figure
        /// projects.
        /// </summary>
        private void figAllowPartInPart_CheckedChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.PartInPartMode = figAllowPartInPart.Checked;
            _currentProject.SetChanged();
        }

        /// <summary>
        /// Stores whether the figure calculation should also compute rests.
        /// </summary>
        private void figCalculateRests_CheckedChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.CalculateRests = figCalculateRests.Checked;
            _currentProject.SetChanged();
        }

        /// <summary>
        /// Stores the optimization level and moves the track bar to match. The track bar's Scroll
        /// handler feeds values back into this up-down control, and `ValueChanged` then stores the
        /// level here.
        /// </summary>
        private void figAnyShapeOptimizationUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.OptimizationLevel = decimal.ToInt32(figAnyShapeOptimizationUpDown.Value);
            figAnyShapeOptimizationTrackBar.Value = decimal.ToInt32(figAnyShapeOptimizationUpDown.Value);
            _currentProject.SetChanged();
        }

        /// <summary>
        /// Guillotine counterpart of the linear gap handler. It also writes `GuillotineParams.Gap`
        /// and marks a change only when the parsed value differs.
        /// </summary>
        private void guilGap_TextChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            double oldValue = _currentProject.GuillotineParams.Gap;

            _currentProject.GuillotineParams.Gap = ParseNumbers.GetDouble(guilGap.Text, _currentProject.GuillotineParams.Gap); 

            if (oldValue != _currentProject.GuillotineParams.Gap)
                _currentProject.SetChanged();
        }

        /// <summary>
        /// The part distance is read from the clearance control and flagged as changed only when it
        /// differs from the stored value.
        /// </summary>
        private void figGap_ValueChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            double oldValue = _currentProject.FigureParams.PartDistance;

            _currentProject.FigureParams.PartDistance = System.Convert.ToDouble(figClearenceValue.Value);

            if (oldValue != _currentProject.FigureParams.PartDistance)
                _currentProject.SetChanged();
        }

        /// <summary>
        /// Marks the project changed on every accepted edit, without comparing to the old offset.
        /// </summary>
        private void guilOffset_TextChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.GuillotineParams.Offset = ParseNumbers.GetDouble(guilOffset.Text, _currentProject.GuillotineParams.Offset); 
            _currentProject.SetChanged();
        }

        /// <summary>
        /// Both this handler and the text handler below write the material margin from the collar
        /// width control. This one takes the control's numeric value.
        /// </summary>
        private void figOffset_ValueChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.MaterialMargin = System.Convert.ToDouble(figCollarWidthValue.Value);
            _currentProject.SetChanged();
        }

        private void figOffset_TextChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            // The previous margin is kept when the text does not parse.
            _currentProject.FigureParams.MaterialMargin = ParseNumbers.GetDouble(figCollarWidthValue.Text, _currentProject.FigureParams.MaterialMargin);
            _currentProject.SetChanged();
        }

        /// <summary>
        /// After storing the new minimum waste size, guillotine rests are evaluated again, as in
        /// the linear version of this handler.
        /// </summary>
        private void guilMinimalBusinessWasteSize_TextChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.GuillotineParams.MinBusinessWasteSize = ParseNumbers.GetDouble(guilMinimalBusinessWasteSize.Text, _currentProject.GuillotineParams.MinBusinessWasteSize);

            EvaluateRests.EvaluateGuillotineRests(_currentProject);
            _currentProject.SetChanged();
        }

        /// <summary>
        /// The flexure is flagged as changed only when the converted value differs from the stored
        /// one.
        /// </summary>
        private void figFlexure_ValueChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            double oldValue = _currentProject.FigureParams.Flexure;

            _currentProject.FigureParams.Flexure = System.Convert.ToDouble(figFlexure.Value);

            if (oldValue != _currentProject.FigureParams.Flexure)
                _currentProject.SetChanged();
        }

        /// <summary>
        /// Copies the track bar position into the up-down control, whose `ValueChanged` handler
        /// stores the optimization level. This handler itself only marks the project changed.
        /// </summary>
        private void figAnyShapeOptimizationTrackBar_Scroll(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            figAnyShapeOptimizationUpDown.Value = Convert.ToDecimal(figAnyShapeOptimizationTrackBar.Value);
            _currentProject.SetChanged();
        }

        #endregion Ру events

        #endregion Elements event handlers

        #region Extra

        #region Part table events

        /// <summary>
        /// Status labels are refreshed on every selection change. With at least one part selected,
        /// the preview shows the selected parts and delete is enabled; with none, the preview is
        /// reset and delete is disabled.
        /// </summary>
        private void gridViewParts_SelectionChanged(object sender, EventArgs e)
        {
            UpdatePartsStatusLabels();

            IEnumerable<PartDefinition> parts = GetSelectedParts();
            if (parts.Count() > 0)
            {
                _partControl.ShowParts(parts);
                btnDeletePart.Enabled = true;
            }
            else
            {
                btnDeletePart.Enabled = false;

                _partControl.Reset();
            }
        }

        #region Validating

        /// <summary>
        /// The row's error text is cleared first, so an earlier error disappears once the value is
        /// valid. The new-row placeholder is never validated. Setting `e.Cancel` keeps the user in
        /// the cell until the value is corrected.
        /// </summary>
        private void gridViewParts_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string colName = gridViewParts.Columns[e.ColumnIndex].Name;

            var row = gridViewParts.Rows[e.RowIndex];
            row.ErrorText = "";
            if (gridViewParts.Rows[e.RowIndex].IsNewRow)
                return;

            if (colName == "Count")
            {
                int count = -1;
                // The count must be a whole number of at least 1. For example, "0" or "2.5" is
                // rejected.
                if (!int.TryParse(e.FormattedValue.ToString(), out count) || count <= 0)
                {   
                    e.Cancel = true;
                    row.ErrorText = Resources.Str_CheckCountDetails;
                }
            }
            else
                if (colName == "InStock")
            {
                int count = -1;
                // The stock quantity may be zero but not negative.
                if (!int.TryParse(e.FormattedValue.ToString(), out count) || count < 0)
                {   
                    e.Cancel = true;
                    row.ErrorText = Resources.Str_CheckCountDetailsInStock;
                }
            }
            else
                if (colName == "Width" || colName == "Height" || colName == "Length")
            {
                // Text that does not parse falls back to -1, so it fails the same `size <= 0` test
                // as zero or negative sizes. For example, "abc" becomes -1 and is rejected.
                double size = ParseNumbers.GetDouble(e.FormattedValue.ToString(), -1d);
                if (size <= 0)
                {
                    e.Cancel = true;
                    row.ErrorText = Resources.Str_CheckPartSize;
                }
            }
        }

        #endregion Validating

        #region Commit dirty check and rotation hack

        /// <summary>
        /// Check-box cells in a `DataGridView` only push their value to the data when the edit is
        /// committed. Committing as soon as the cell turns dirty makes a click on the Exclude, Turn
        /// or Overturn columns take effect at once. Each column is compared only if the grid
        /// contains it.
        /// </summary>
        private void gridViewParts_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // `CurrentCell` is taken to be set here, since this event comes from the cell being
            // edited.
            int colIndex = gridViewParts.CurrentCell.ColumnIndex;
            int rowIndex = gridViewParts.CurrentCell.RowIndex;

            bool commitEdit = false;

            bool needRotationFix = false;
            bool needOverturnFix = false;

            if (gridViewParts.Columns.Contains("Exclude"))
            {
                if (colIndex == gridViewParts.Columns["Exclude"].Index) 
                    commitEdit = true;
            }

            if (gridViewParts.Columns.Contains("Turn"))
            {
                if (colIndex == gridViewParts.Columns["Turn"].Index)
                {
                    commitEdit = true;
                    needRotationFix = true;
                }
            }

            if (gridViewParts.Columns.Contains("Overturn"))
            {
                if (colIndex == gridViewParts.Columns["Overturn"].Index)
                {
                    commitEdit = true;
                    needOverturnFix = true;
                }
            }

            if (commitEdit)
            {
                // Committed first, so the header checks below read the parts it has changed.
                gridViewParts.CommitEdit(DataGridViewDataErrorContexts.Commit);
                if (needRotationFix)
                {
                    SyncRotationCheck();
                }
                if (needOverturnFix)
                {
                    SyncOverturnCheck();
                }
            }
        }

        #endregion Commit dirty check and rotation hack

        #endregion Part table events

        #endregion Extra
    }
}
