/*
 * Loads a project into the nesting form and keeps the form's status strip, grids and header check
 * boxes in step with it. LoadProject is the main path: it stores the project in _currentProject
 * and switches the form into linear, guillotine or figure mode. It copies that mode's parameters
 * into the controls while the parameter handlers are switched off, then binds the parts, sheets
 * and used-materials grids to view objects built from the project. Last, it refreshes titles,
 * status labels and warnings. Later handlers reuse _currentProject and the stored list views to
 * reload layouts, defects and highlighted parts, to paste defects from the clipboard and to
 * rebuild layout rows after a part moves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;

namespace RenvoRo
{
    public partial class ProjectForm : Form, INotifiable
    {
        #region Initialize
        /// <summary>
        /// Replaces the displayed project. All control filling happens between
        /// EnableParametersHandlers(false) and EnableParametersHandlers(true), so the parameter
        /// handlers are inactive while values are copied in. When testIfChanged is true, the parts
        /// and sheets are also checked against their sources.
        /// </summary>
        private void LoadProject(Project newProject, bool testIfChanged)
        {
            // Assigned before the null test, so a null argument leaves the form with no current
            // project and only the title is updated.
            _currentProject = newProject;

            if (_currentProject == null)
            {
                UpdateFormTitle();
                return;
            }

            // Unknown is treated as unset and becomes AnyShape before the library combo box is filled from
            // this value. This runs for every project type.
            if (_currentProject.FigureParams.CalcLibrary == SelroLia.Nesting.Data.FigureNestingParameters.CalculationLibrary.Unknown) //Значение по умолчанию.
                _currentProject.FigureParams.CalcLibrary = SelroLia.Nesting.Data.FigureNestingParameters.CalculationLibrary.AnyShape;

            EnableParametersHandlers(false);

            txtProjectName.Text = _currentProject.Name;

            // The combo items are searched for the unit returned by GetProjectUnits; if it is not
            // found, IndexOf gives -1 and the first item is selected instead.
            var index = cmbProjectUnit.Items.IndexOf(GetProjectUnits());
            if (index == -1)
                index = 0;
            cmbProjectUnit.SelectedIndex = index;

            // The type tests are exclusive and run in the order linear, guillotine, figure; a
            // project matching none keeps whatever mode and control values the form already had.
            if (_currentProject.IsLinearType())
            {
                SwitchFormToLinearMode();
                linGap.Text = formString(_currentProject.GuillotineParams.Gap);
                linOffset.Text = formString(_currentProject.GuillotineParams.Offset);
                linMinimalBusinessWasteSize.Text = formString(_currentProject.GuillotineParams.MinBusinessWasteSize);

                // A non-positive visible width is replaced by 10 and written back to the project,
                // so the numeric control and both previews always get a positive width.
                if (_currentProject.LinearVisibleWidth <= 0)
                    _currentProject.LinearVisibleWidth = 10;
                // NumericUpDown.Value throws if the width falls outside the control's
                // Minimum..Maximum range, so the width must fit that range.
                linVisibleWidth.Value = Convert.ToDecimal(_currentProject.LinearVisibleWidth);
                _partControl.LinearPartWidth = _currentProject.LinearVisibleWidth;
                _sheetControl.LinearSheetWidth = _currentProject.LinearVisibleWidth;
            }
            else if (_currentProject.IsGuillotineType())
            {
                SwitchFormToGuillotineMode();
                guilGap.Text = formString(_currentProject.GuillotineParams.Gap);
                guilOffset.Text = formString(_currentProject.GuillotineParams.Offset);
                guilMinimalBusinessWasteSize.Text = formString(_currentProject.GuillotineParams.MinBusinessWasteSize);
                guilLayerNameSetting.Text = _currentProject.Settings.ImportLayerNameForParts;
                chkGuilIgnoreDefects.Checked = _currentProject.GuillotineParams.IgnoreDefects;
                guilAuxLinesLayerSetting.Text = _currentProject.Settings.ImportLayerNameForAuxLines;
                guilAuxTextsLayerSetting.Text = _currentProject.Settings.ImportLayerNameForAuxTexts;
            }
            else if (_currentProject.IsFigureType())
            {
                SwitchFormToFigureMode();
                // The enum value is used directly as the combo index, so the order of the combo
                // items must match the numeric values of CalculationLibrary; the same holds for
                // Direction and StartFrom below.
                figLibSelectionCB.SelectedIndex = (int)_currentProject.FigureParams.CalcLibrary;
                figClearenceValue.Value = Convert.ToDecimal(_currentProject.FigureParams.PartDistance);

                // The angle step controls are enabled here, before the library-specific step at
                // the end of this branch runs.
                figGlobalAngleStep.Enabled = true;
                figGlobalAngleStepLabel.Enabled = true;
                figGlobalAngleStep.Value = Convert.ToDecimal(_currentProject.FigureParams.RotationStep);
                figCollarWidthValue.Value = Convert.ToDecimal(_currentProject.FigureParams.MaterialMargin);
                figRestMinAreaValue.Value = Convert.ToDecimal(_currentProject.FigureParams.RestMinimalArea);
                figAllowPartInPart.Checked = _currentProject.FigureParams.PartInPartMode;
                figCalculateRests.Checked = _currentProject.FigureParams.CalculateRests;
                figDirectionCB.SelectedIndex = (int)_currentProject.FigureParams.Direction;
                figStartingCorner.SelectedIndex = (int)_currentProject.FigureParams.StartFrom;
                figEnableMinimizeCutLength.Checked = _currentProject.FigureParams.MinimizeCutLength;
                figEnableExactNesting.Checked = _currentProject.FigureParams.EnableExactNesting;
                // The track bar and the up-down both start from OptimizationLevel so they agree;
                // TrackBar.Value also throws if the level lies outside its range.
                figAnyShapeOptimizationTrackBar.Value = _currentProject.FigureParams.OptimizationLevel;
                figAnyShapeOptimizationUpDown.Value = Convert.ToDecimal(_currentProject.FigureParams.OptimizationLevel);
                figEnableNextGenAlgorithm.Checked = _currentProject.FigureParams.EnableNextGen;
                // A limit of 0 clears the check box and leaves the value control as it was; for
                // example, 30 checks the box and sets the value to 30.
                figNextGenTimeLimitCheckBox.Checked = _currentProject.FigureParams.NextGenTimeLimit != 0;
                if (_currentProject.FigureParams.NextGenTimeLimit != 0)
                    figNextGenTimeLimitValue.Value = _currentProject.FigureParams.NextGenTimeLimit;
                // Dependency chain: the time-limit check box can be used only with the next-gen
                // algorithm on, and the value only with the check box ticked.
                figNextGenTimeLimitCheckBox.Enabled = figEnableNextGenAlgorithm.Checked;
                figNextGenTimeLimitValue.Enabled = figNextGenTimeLimitCheckBox.Checked;
                figFlexure.Value = Convert.ToDecimal(_currentProject.FigureParams.Flexure);
                figPartsLayerNameText.Text = _currentProject.Settings.ImportLayerNameForParts;
                figSheetsLayerNameText.Text = _currentProject.Settings.ImportLayerNameForSheets;
                // A non-positive resolution is shown as the Auto resource string, and a positive
                // one as its number, so 0 shows Auto and 5 shows "5".
                figResolution.Text = _currentProject.FigureParams.Resolution <= 0 ? Properties.Resources.Str_Auto : _currentProject.FigureParams.Resolution.ToString();
                figAuxLinesLayerNameText.Text = _currentProject.Settings.ImportLayerNameForAuxLines;
                figAuxTextsLayerNameText.Text = _currentProject.Settings.ImportLayerNameForAuxTexts;

                showLibSpecificControls();
            }

            // заполнение таблицы с дефектами
            _currentProject.CheckForWarnings();

            // CheckForWarnings has just run, so SyncWarningLabels below sees the current warnings.
            // Defects are loaded only for guillotine projects, with -1 passed as the sheet id.
            if (_currentProject.IsGuillotineType())
                LoadDefectsIntoTable(-1);
            // Each grid gets its columns prepared first, then a new view over the current project
            // wrapped in a BindingSource. The views are kept in fields for the other handlers.
            preparePartsColumns(gridViewParts);
            _partsListView = PartsListView.Create(_currentProject);
            BindingSource partsBindingSource = new BindingSource { DataSource = _partsListView };
            gridViewParts.DataSource = partsBindingSource;
            prepareSheetsColumns(gridViewSheets);
            _sheetsListView = SheetsListView.Create(_currentProject);
            BindingSource sheetsBindingSource = new BindingSource();
            sheetsBindingSource.DataSource = _sheetsListView;
            gridViewSheets.DataSource = sheetsBindingSource;

            prepareUsedMaterialsColumns(gridUsedMaterials);
            _usedMaterialsView = new UsedMaterialsView(_currentProject);
            BindingSource usedMaterialsBindingSource = new BindingSource { DataSource = _usedMaterialsView };
            gridUsedMaterials.DataSource = usedMaterialsBindingSource;

            // Both header syncs need the parts grid columns to exist; without them they return
            // without changing anything.
            SyncRotationCheck();
            SyncOverturnCheck();
            ShowResult();

            UpdateFormTitle();
            UpdateStatusLabel();
            SyncWarningLabels();

            // When testIfChanged is false, the change trackers are not rebuilt and keep their
            // earlier contents.
            if (testIfChanged)
                TestIsDataChanged(); 

            EnableParametersHandlers(true);

            gridPartsOnLayouts.ClearSelection();

            // Это нужно для того, чтобы при добавлении / удалении детали на контрол раскладки автоматически обновлялись
            // расчетные параметры деталей.
            _currentProject.OnPartDefinitionChangedEvent += _partControl.OnPartDefinitionChangedExternally;
        }

        /// <summary>
        /// Picks the status text by tab: 0 clears it, 1 shows parts, 2 shows sheets and 3 shows
        /// layout time. Any other index leaves the label unchanged.
        /// </summary>
        private void UpdateStatusLabel()
        {
            switch (TabControl.SelectedIndex)
            {
                case 0:
                    AppStatusLabel.Text = "";
                    break;

                case 1:
                    UpdatePartsStatusLabels();
                    break;

                case 2:
                    UpdateSheetsStatusLabels();
                    break;

                case 3:
                    UpdateLayoutStatusLabel();
                    break;
            }
        }

        /// <summary>
        /// Both trackers are replaced with new sets on each run, so IDs from an earlier project do
        /// not carry over. The checker takes the project units and is disposed when the using block
        /// ends.
        /// </summary>
        private void TestIsDataChanged()
        {
            _changedPartsTracker = new HashSet<int>();
            _changedSheetsTracker = new HashSet<int>();

            using (UpToDateChecking checker = new UpToDateChecking(GetProjectUnits()))
            {
                foreach(var part in _currentProject.Parts)
                {
                    bool decisionIsHere;
                    try
                    {
                        // If the check throws, the part is treated as unchanged and is skipped
                        // rather than stopping the loop.
                        decisionIsHere = checker.IsPartChanged(part);
                    }
                    catch (Exception)
                    {
                        _changedPartsTracker?.Remove(part.ID);
                        continue;
                    }

                    // to highlight
                    if (decisionIsHere)
                        _changedPartsTracker.Add(part.ID);
                }

                foreach(var sheet in _currentProject.Sheets)
                {
                    // Only contour sheets are checked, so sheets of other kinds never enter the
                    // sheet tracker. Exceptions from IsSheetChanged are not caught here and leave
                    // the method.
                    if (!(sheet is ContourSheet))
                        continue;

                    var contourSheet = sheet as ContourSheet;

                    var decisionIsHere = checker.IsSheetChanged(contourSheet);

                    // to highlight
                    if (decisionIsHere)
                        _changedSheetsTracker.Add(contourSheet.ID);
                }
            }
        }

        /// <summary>
        /// Unbinds the grid before building the new view, so the old defect list is no longer
        /// shown. Only ItemChanged events mark the project.
        /// </summary>
        private void LoadDefectsIntoTable(int sheetId)
        {
            prepareDefectsColumns(gridViewDefects);
            gridViewDefects.DataSource = null;
            _defectsListView = new DefectsListView(_currentProject.GetDefects(sheetId));
            // Grid edits change the defects in place, so the project is marked changed here.
            _defectsListView.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.ItemChanged) _currentProject.SetChanged(); };
            BindingSource defectsBindingSource = new BindingSource { DataSource = _defectsListView };
            gridViewDefects.DataSource = defectsBindingSource;
        }

        /// <summary>
        /// The keys are part IDs and the values are counts; for example, {7: 3} gives one row with
        /// part 7's name, notation, ID 7 and count 3.
        /// </summary>
        private void LoadHighlightedParts(Dictionary<int, int> partsIds)
        {
            prepareResultPartsColumns(gridPartsOnLayouts);

            gridPartsOnLayouts.DataSource = null;

            List<Tuple<string /*NAME*/, string /*NOTATION*/, int /*ID*/, int /*COUNT*/>> data =
                new List<Tuple<string, string, int, int>>(partsIds.Count);

            foreach (var item in partsIds)
            {
                var part = _currentProject.GetPartByID(item.Key);
                data.Add(Tuple.Create(part.Name, part.Notation, item.Key, item.Value));
            }

            _partsOnLayoutView = new PartsOnLayoutView(_currentProject, data);
            BindingSource sourceBind = new BindingSource();
            sourceBind.DataSource = _partsOnLayoutView;
            gridPartsOnLayouts.DataSource = sourceBind;
        }

        #endregion

        #region Parameters
        #region Common
        /// <summary>
        /// Синхронизация установленности CheckBox'а "Перевернуть разрешен" для
        /// DataGridView с галками в ячейках заголовков.
        /// 
        /// Синхронизация выполняется для фигурного раскроя.
        /// </summary>
        private void SyncOverturnCheck()
        {
            // The empty-list return matters because TrueForAll returns true on an empty list,
            // which would make allChecked and allUnchecked both true.
            if (_currentProject.Parts.Count == 0)
                return;

            if (!_currentProject.IsFigureType())
                return;

            // For example, with three parts and two allowing overturn, both flags are false and
            // the header shows the mixed state.
            bool allChecked = _currentProject.Parts.TrueForAll((x) => { return x.OverturnAllowed; });
            bool allUnchecked = _currentProject.Parts.TrueForAll((x) => { return !x.OverturnAllowed; });

            if (this.gridViewParts == null)
                return;

            if (this.gridViewParts.Columns == null)
                return;

            if (!this.gridViewParts.Columns.Contains("Overturn"))
                return;

            // A header cell of any other type is left untouched.
            var tmp = gridViewParts.Columns["Overturn"].HeaderCell as DatagridViewCheckBoxHeaderCell;
            if (tmp != null)
            {
                if (allChecked)
                    tmp.SetState(CheckBoxState.CheckedNormal);
                else if (allUnchecked)
                    tmp.SetState(CheckBoxState.UncheckedNormal);
                else
                    tmp.SetState(CheckBoxState.MixedNormal);
            }
        }
        
        /// <summary>
        /// Синхронизация установленности CheckBox'а "Поворот разрешен" для
        /// DataGridView с галками в ячейках заголовков.
        /// 
        /// Синхронизация не выполняется для линейного раскроя.
        /// </summary>
        private void SyncRotationCheck()
        {
            if (_currentProject.Parts.Count == 0)
                return;

            if (_currentProject.IsLinearType())
                return;

            // The Turn check box is the inverse of DisableTurn, so checked means rotation is
            // allowed.
            bool allChecked = _currentProject.Parts.TrueForAll((x) => { return !x.DisableTurn; });
            bool allUnchecked = _currentProject.Parts.TrueForAll((x) => { return x.DisableTurn; });

            if (this.gridViewParts == null)
                return;

            if (this.gridViewParts.Columns == null)
                return;

            if (!this.gridViewParts.Columns.Contains("Turn"))
                return;

            var tmp = this.gridViewParts.Columns["Turn"].HeaderCell as DatagridViewCheckBoxHeaderCell;
            if (tmp != null)
            {
                if (allChecked)
                    tmp.SetState(CheckBoxState.CheckedNormal);
                else if (allUnchecked)
                    tmp.SetState(CheckBoxState.UncheckedNormal);
                else
                    tmp.SetState(CheckBoxState.MixedNormal);
            }
        }
        #endregion

        /// <summary>
        /// Reparses the value's string form with ParseNumbers.GetDouble, passing -1 as the second
        /// argument, and returns it reformatted with _tableFloatFormat as a string. A null value
        /// throws at ToString.
        /// </summary>
        private object FormatDoubleValueForTable(object value)
        {
            value = ParseNumbers.GetDouble(value.ToString(), -1).ToString(_tableFloatFormat);
            return value;
        }

        #endregion

        #region Application Status Strip
        /// <summary>
        /// The label is cleared first, so every early return leaves it empty. Only the first
        /// result's ticks are shown.
        /// </summary>
        private void UpdateLayoutStatusLabel()
        {
            AppStatusLabel.Text = "";

            if (_currentProject == null)
                return;

            if (!_currentProject.HasResult())
                return;

            if (_currentProject.Results[0].CalculationTimeTicks == 0)
                return;

            // For example, 900,000,000 ticks is 90 seconds and shows as 00:01:30. The hh specifier
            // drops whole days, so 25 hours shows as 01.
            TimeSpan td = new TimeSpan(_currentProject.Results[0].CalculationTimeTicks);
            AppStatusLabel.Text = string.Format("{0}: {1:hh\\:mm\\:ss}", Properties.Resources.Str_ElapsedTime, td);
        }

        /// <summary>
        /// Keeps warningLabels, which maps each warning type to its label, in step with the
        /// project's Warnings set. For example, labels for {A} with warnings {B} removes A's label
        /// and adds one for B.
        /// </summary>
        private void SyncWarningLabels()
        {
            var statusStrip = mainStatusStrip;
            // With no project, every label this method added is taken off the strip and the map is
            // emptied.
            if (_currentProject == null)
            {
                foreach (var item in warningLabels.Values)
                    statusStrip.Items.Remove(item);

                warningLabels.Clear();

                return;
            }

            // Удалить лишнее из существующих.
            List<Project.WarningType> addItems = _currentProject.Warnings.Except(warningLabels.Keys).ToList();
            var removeItems = warningLabels.Keys.Except(_currentProject.Warnings).ToList();
            foreach (var item in removeItems)
            {
                statusStrip.Items.Remove(warningLabels[item]);
                warningLabels.Remove(item);
            }

            foreach (var item in addItems)
            {
                // Only IntersectionsDetected has its own text; any other warning shows just the generic
                // prefix.
                string tooltipText = string.Empty;

                if (item == Project.WarningType.IntersectionsDetected)
                    tooltipText = Properties.Resources.Str_IntersectionsDetected;

                ToolStripLabel toolStripLabel = new ToolStripLabel
                {
                    Name = "Warning_" + item.ToString(),
                    Image = Properties.Resources.Warning,
                    Text = Properties.Resources.Str_Warning + ": " + tooltipText,
                    TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                    ImageAlign = System.Drawing.ContentAlignment.MiddleLeft
                };

                // The label is stored in the map as well as the strip, so a later call can find it
                // and remove it.
                warningLabels[item] = toolStripLabel;
                statusStrip.Items.Add(toolStripLabel);
            }
        }

        /// <summary>
        /// The total counts sheet types from the project, not grid rows. With no project, the label
        /// is left as it was.
        /// </summary>
        private void UpdateSheetsStatusLabels()
        {
            if (_currentProject == null)
                return;

            int totalCount = _currentProject.GetSheetsTypesCount();
            int selectedCount = gridViewSheets.SelectedRows.Count;
            AppStatusLabel.Text = $"{Properties.Resources.Str_SelectedSheets}: {selectedCount} {Properties.Resources.Str_From} {totalCount}";
        }

        /// <summary>
        /// Parts counterpart of the sheets label, built in the same "selected from total" form.
        /// </summary>
        private void UpdatePartsStatusLabels()
        {
            int totalCount = _currentProject.GetPartsTypesCount();
            int selectedCount = gridViewParts.SelectedRows.Count;
            AppStatusLabel.Text = $"{Properties.Resources.Str_SelectedParts}: {selectedCount} {Properties.Resources.Str_From} {totalCount}";
        }
        #endregion

        #region Common Data Accessor
        /// <summary>
        /// Names that are null, empty or whitespace are skipped; the others are added in project
        /// order.
        /// </summary>
        public AutoCompleteStringCollection MaterialsListDropDown()
        {
            AutoCompleteStringCollection col = new AutoCompleteStringCollection();

            foreach (var item in _currentProject.Materials)
            {
                if (!String.IsNullOrWhiteSpace(item))
                    col.Add(item);
            }

            return col;
        }

        /// <summary>
        /// Resolves the unit from the project's UnitNotation setting. LoadProject uses it to pick
        /// the unit combo item and to build the up-to-date checker.
        /// </summary>
        public Units GetProjectUnits()
        {
            return Units.GetUnit(_currentProject.Settings.UnitNotation);
        }

        public string GetAuxLinesLayerName()
        {
            return _currentProject.Settings.ImportLayerNameForAuxLines;
        }

        public string GetAuxTextsLayerName()
        {
            return _currentProject.Settings.ImportLayerNameForAuxTexts;
        }
        #endregion

        /// <summary>
        /// Rebinds the layouts grid to the layouts for one material, then clears the selection and
        /// selects the first row if any rows exist.
        /// </summary>
        private void LoadSheetLayoutsByMaterial(string materialName)
        {
            prepareSheetLayoutColumns(gridViewLayouts);
            _sheetLayoutsView = new SheetLayoutsView(_currentProject, materialName);
            BindingSource bind = new BindingSource();
            bind.DataSource = _sheetLayoutsView;
            gridViewLayouts.DataSource = bind;
            gridViewLayouts.ClearSelection();
            if (gridViewLayouts.Rows.Count > 0)
            {
                this.gridViewLayouts.Rows[0].Selected = true;
            }

        }

        /// <summary>
        /// Returns a name only when exactly one row is selected and it is bound to a
        /// UsedMaterialProxy; zero or several selected rows give null.
        /// </summary>
        private string GetSelectedUsedMaterial()
        {
            var rows = gridUsedMaterials.SelectedRows;

            if (rows.Count == 1)
            {
                var proxy = rows[0].DataBoundItem as UsedMaterialProxy;
                if (proxy == null)
                    return null;

                return proxy.Name;
            }

            return null;
        }

        /// <summary>
        /// Each row is replaced by a new SheetLayoutProxy around the same object from GetObject,
        /// and both grids are then repainted. An empty view returns at once.
        /// </summary>
        private void UpdateKIMAfterPartMoved(object sender, EventArgs e)
        {
            int rowCount = _sheetLayoutsView.Count;

            if (rowCount == 0)
                return;

            for(int i=0;i<rowCount;i++)
            {
                _sheetLayoutsView[i] = new SheetLayoutProxy(_sheetLayoutsView[i].GetObject());
            }

            gridViewLayouts.Refresh();
            gridUsedMaterials.Refresh();
        }

        /// <summary>
        /// Acts only for guillotine projects with exactly one selected, non-null sheet and
        /// non-empty clipboard text.
        /// </summary>
        private void pasteDefectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_currentProject.ProjectType != ProjectNestingType.GuillotineCutting)
                return;

            var sheets = GetSelectedSheets();

            if (sheets == null)
                return;

            if (sheets.Count() != 1)
                return;

            var target = sheets.First();

            if (null == target)
                return;

            var root = Clipboard.GetText();

            if (String.IsNullOrEmpty(root))
                return;

            var temp = new ParseImpl(root);

            // A null object list from ParseImpl shows the check-copied-lines message and adds
            // nothing.
            if (temp.Objs == null)
            {
                MessageBox.Show(Properties.Resources.Str_CheckCopiedLinesMsg);
                return;
            }

            foreach (var item in temp.Objs)
            {
                // Every parsed defect is tied to the target sheet before it is added, whatever
                // sheet it carried before.
                item.SheetID = target.ID;
                _currentProject.AddDefect(item);
                
            }

            // The defects table is reloaded for this sheet only, and the sheet preview is redrawn
            // so the pasted defects appear.
            LoadDefectsIntoTable(target.ID);

            _sheetControl.ShowSheet(target, _currentProject.IsLinearType());

            gridViewDefects.ClearSelection();

        }

        /// <summary>
        /// Shows the menu and its paste item only for guillotine projects with exactly one selected
        /// sheet; otherwise both are hidden.
        /// </summary>
        private void dftContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (_currentProject.ProjectType != ProjectNestingType.GuillotineCutting)
            {
                dftContextMenuStrip.Visible = false;
                pasteDftsToolStripMenuItem.Visible = false;
            }
            else
            {
                if (GetSelectedSheets().Count() == 1)
                {
                    dftContextMenuStrip.Visible = true;
                    pasteDftsToolStripMenuItem.Visible = true;
                }
                else
                {
                    dftContextMenuStrip.Visible = false;
                    pasteDftsToolStripMenuItem.Visible = false;
                }
            }
        }

        /// <summary>
        /// The components container is disposed only when disposing is true; the base Dispose runs
        /// in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
