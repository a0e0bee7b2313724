/*
 * Handles the project window's menu commands, grid events, splitter moves, file drag-and-drop and
 * the nesting-setting controls, all acting on the shared _currentProject. Commands that replace or
 * reopen a project first call AskForSave and stop when it returns false, then use ReleaseFile,
 * _projectFilepath and _stream to decide where the project is written. Setting handlers check the
 * project type and the _updateProjectParamaters flag before writing a value into Settings,
 * FigureParams or GuillotineParams, and most then call SetChanged. Selecting rows in the layouts
 * grid fills layoutView and the parts-on-layouts grid, and selecting rows there highlights parts
 * in layoutView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;

using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Data.StockMaterial;
using SelroLia.Nesting.UI;
using SelroLia.Nesting.CAD;

namespace RenvoRo
{
	public partial class ProjectForm : Form, INotifiable
	{
        #region Fields

        /// <summary>
        /// Static and read-only, so every ProjectForm instance reads the same resource text.
        /// </summary>
        private static readonly string productName = Properties.Resources.Str_SelroLiaNesting;

        /// <summary>
        /// Static, so one value is shared by all ProjectForm instances rather than held per window.
        /// </summary>
        private static ExportSettings s_lastUsedExportSettings = null;

        #endregion

		#region Event Handlers
		/// <summary>
		/// DataGridView reuses one editing TextBox for every text column, so autocomplete settings
		/// made for the Material column must be cleared for other columns or its suggestions would
		/// appear there too.
		/// </summary>
		private void gridViewSheets_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
            string columnName = gridViewSheets.Columns[gridViewSheets.CurrentCell.ColumnIndex].Name;
            TextBox txtBox = e.Control as TextBox;
            if (txtBox == null)
                return;

            if (columnName == "Material")
            {
                txtBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

                // The suggestion list is rebuilt from MaterialsListDropDown each time a Material
                // cell enters edit mode.
                txtBox.AutoCompleteCustomSource = MaterialsListDropDown();
                txtBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            }
            else
            {
                txtBox.AutoCompleteMode = AutoCompleteMode.None;

                txtBox.AutoCompleteCustomSource = null;
                txtBox.AutoCompleteSource = AutoCompleteSource.None;
            }      		
		}

		/// <summary>
		/// After a sort the selected rows may sit in new places, so the selection handler is rerun
		/// to refresh the views that depend on it.
		/// </summary>
		private void gridViewSheets_Sorted(object sender, EventArgs e)
		{
			gridViewSheets_SelectionChanged(sender, e);
		}
		/// <summary>
		/// Handling the event with an empty body stops DataGridView from showing its default error
		/// dialog for a bad cell value.
		/// </summary>
		private void gridViewSheets_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Shows the selected layouts in layoutView, then totals how many of each active part they
		/// hold and lists those totals in the parts-on-layouts grid.
		/// </summary>
		private void gridViewLayouts_SelectionChanged(object sender, EventArgs e)
		{
			List<SheetLayout> selectedLayouts = GetSelectedSheetLayouts();
			if (selectedLayouts == null)
				return;

			layoutView.SetSheetLayouts(_currentProject, selectedLayouts);

			var partsCount = new List<Tuple<int, int>>();
			foreach (SheetLayout layout in selectedLayouts)
			{
				foreach (PartDefinition part in _currentProject.ActiveParts)
				{					
					// Parts that do not occur on this layout are skipped, so only nonzero counts
					// reach the totals.
					int count = layout.CountPartsById(part.ID);
					if (count == 0)
						continue;

					partsCount.Add(Tuple.Create(part.ID, count));
				}
			}

			// неоптимально, но это только для выделения
			var partsTable = new Dictionary<int, int>();
			// Counts for the same part ID are summed across layouts: if part 5 appears twice on
			// one selected layout and three times on another, partsTable[5] ends up as 5.
			foreach (var pair in partsCount)
			{
				if (partsTable.ContainsKey(pair.Item1))
					partsTable[pair.Item1] += pair.Item2;
				else
					partsTable[pair.Item1] = pair.Item2;
			}

			LoadHighlightedParts(partsTable);

			// The refilled parts grid starts with nothing selected, so no part stays highlighted
			// from an earlier selection.
			gridPartsOnLayouts.ClearSelection();
		}

		/// <summary>
		/// Every selected row must be bound to a SheetLayoutProxy, since its bound item is cast
		/// with as and then used directly.
		/// </summary>
		private List<SheetLayout> GetSelectedSheetLayouts()
		{
			DataGridViewSelectedRowCollection selectedItems = gridViewLayouts.SelectedRows;
			if (selectedItems == null)
			{
				gridPartsOnLayouts.ClearSelection();
				return null;
			}

			var selectedLayouts = new List<SheetLayout>(selectedItems.Count);
			foreach (DataGridViewRow row in selectedItems)
				selectedLayouts.Add((row.DataBoundItem as SheetLayoutProxy).GetObject());

			// Layouts are ordered by SheetID and then by SheetIndex, so (2,1), (1,3), (1,0) become
			// (1,0), (1,3), (2,1), whatever order the rows were selected in.
			selectedLayouts.Sort((SheetLayout a, SheetLayout b) =>
			{
				if (a.SheetID == b.SheetID)
					return a.SheetIndex.CompareTo(b.SheetIndex);
				else
					return a.SheetID.CompareTo(b.SheetID);
			});
			return selectedLayouts;
		}

		private void openMenuItem_Click(object sender, EventArgs e)
		{
			if (!AskForSave())
				return;

			OpenFileDialog dialog = new OpenFileDialog();
			// The resource text and the pattern form one description|pattern pair, so the dialog
			// offers a single filter for .renvoro files.
			dialog.Filter = Properties.Resources.Str_RenvoRoProjectFilter + "|*.renvoro";
			// RestoreDirectory puts the process's current directory back after the dialog closes.
			dialog.RestoreDirectory = true;
			if (dialog.ShowDialog() == DialogResult.OK)
				OpenFile(dialog.FileName);
		}

		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void newLinearTypeItem_Click(object sender, EventArgs e)
		{
			if (!AskForSave())
				return;

			// The file held for the previous project is released before a new unsaved project
			// replaces it.
			ReleaseFile();

			Project newLinearProject = new ProjectPrototypesList().GetLinearPrototypeProject();
			// An empty path makes the next Save fall through to SaveCurrentProjectToFile, so the
			// user is asked for a file name.
			_projectFilepath = "";
			// A new project is built from the linear prototype with Project.CreatePrototypeBased,
			// not loaded from a file.
			LoadProject(Project.CreatePrototypeBased(newLinearProject), false);
			// The part and sheet detail panels are reset so nothing from the previous project is
			// still shown.
			_partControl.Reset();
			_sheetControl.Reset();
        }

		private void newGuillotineItem_Click(object sender, EventArgs e)
		{
            if (!AskForSave())
                return;

            ReleaseFile();
            // Same steps as the linear case, using the guillotine prototype.
            Project newGuillotineProject = new ProjectPrototypesList().GetGuillotinePrototypeProject();
            _projectFilepath = "";
            LoadProject(Project.CreatePrototypeBased(newGuillotineProject), false);
            _partControl.Reset();
            _sheetControl.Reset();
        }

		private void newFigureItem_Click(object sender, EventArgs e)
		{
            if (!AskForSave())
                return;

            ReleaseFile();
            // Same steps as the linear case, using the figure prototype.
            Project newFigureProject = new ProjectPrototypesList().GetFigurePrototypeProject();
            _projectFilepath = "";
            LoadProject(Project.CreatePrototypeBased(newFigureProject), false);
            _partControl.Reset();
            _sheetControl.Reset();
        }

		private void projectToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			// Recomputed each time the menu opens, so the figure-project item shows only while
			// _hasAPI is true.
			newFigureTypeItem.Visible = _hasAPI;
		}


		private void fromDOCsProjectMenuItem_Click(object sender, EventArgs e)
		{
			// Nothing is loaded when the connection fails; a null project from the gateway is also
			// ignored.
			if (!SelroLia.Nesting.DOCs.DOCsGateway.Instance.Connect())
				return;

			Project project = SelroLia.Nesting.DOCs.DOCsGateway.Instance.LoadProject();
			if (project != null)
				LoadProject(project, true);
		}

		private void toDOCsProjectMenuItem_Click(object sender, EventArgs e)
		{
			SelroLia.Nesting.DOCs.DOCsGateway.Instance.SaveProject(_currentProject);
		}

		private void saveMenuItem_Click(object sender, EventArgs e)
		{
			// With a known path the project is written back there; with no path this behaves like
			// Save As.
			if (!String.IsNullOrEmpty(_projectFilepath))
			{
				ReleaseFile();
				try
				{
					// FileMode.Create truncates an existing file before Save writes into it, and
					// the new stream is kept in _stream afterwards.
					_stream = new FileStream(_projectFilepath, FileMode.Create);
					if (_stream != null)
						_currentProject.Save(_stream);
				}
				catch
				{
					// Any exception while opening the file or saving into it ends up here as one
					// generic error message.
					ShowErrorBox(Properties.Resources.Str_NotSaveFileErr);
				}
			}
			else
				SaveCurrentProjectToFile();
		}

		private void saveAsMenuItem_Click(object sender, EventArgs e)
		{
			SaveCurrentProjectToFile();
		}

		private void helpMenuItem_Click(object sender, EventArgs e)
		{
            HelpOpener.Instance.ShowHelp();
        }

		private void aboutMenuItem_Click(object sender, EventArgs e)
		{
			new AboutForm(_hasAPI) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
		}

		private void toSelroLiaMenuItem_Click(object sender, EventArgs e)
		{
			toSELROLIABtn_Click(sender, e);
		}
		
		private void resultsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			// Enabled states are recomputed on each opening, so the result-dependent items are
			// usable only while the project has a result.
			toSelroLiaMainMenuItem.Visible = _hasAPI;
			toSelroLiaMainMenuItem.Enabled = _currentProject.HasResult();

			reportsMainMenuItem.Enabled = _currentProject.HasResult();
			clearResultMainMenuItem.Enabled = _currentProject.HasResult();
		}

		/// <summary>
		/// The three splitters are kept at the same distance. While a handler copies its distance
		/// it clears its own flag, so if setting SplitterDistance raises SplitterMoved on another
		/// splitter, that handler skips writing back to the one that started the move.
		/// </summary>
		private void splitScheme_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (!_splitSchemeUpdate)
				return;

			int pos = splitScheme.SplitterDistance;
			_splitSchemeUpdate = false;
			// A splitter whose flag is false is neither updated here nor allowed to push its own
			// moves to the others.
			if (_splitPartsUpdate)
				splitParts.SplitterDistance = pos;
			if (_splitSheetsUpdate)
				splitSheets.SplitterDistance = pos;
			_splitSchemeUpdate = true;
		}

		/// <summary>
		/// Same synchronization, started from the sheets splitter.
		/// </summary>
		private void splitSheets_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (!_splitSheetsUpdate)
				return;

			int pos = splitSheets.SplitterDistance;
			_splitSheetsUpdate = false;
			if (_splitPartsUpdate)
				splitParts.SplitterDistance = pos;
			if (_splitSchemeUpdate)
				splitScheme.SplitterDistance = pos;
			_splitSheetsUpdate = true;
		}

		/// <summary>
		/// Same synchronization, started from the parts splitter.
		/// </summary>
		private void splitParts_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (!_splitPartsUpdate)
				return;

			int pos = splitParts.SplitterDistance;
			_splitPartsUpdate = false;
			if (_splitSheetsUpdate)
				splitSheets.SplitterDistance = pos;
			if (_splitSchemeUpdate)
				splitScheme.SplitterDistance = pos;
			_splitPartsUpdate = true;
		}

		/// <summary>
		/// While _updateProjectParamaters is false, control changes are not written into the
		/// project.
		/// </summary>
		private void figGlobalAngleStep_ValueChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

			double previousStep = _currentProject.FigureParams.RotationStep;
			_currentProject.FigureParams.RotationStep = Convert.ToDouble(figGlobalAngleStep.Value);
			// The project is marked changed only when the step really differs, so setting the same
			// value again leaves it unchanged.
			if (previousStep == _currentProject.FigureParams.RotationStep)
				return;
			_currentProject.SetChanged();
		}

		private void projectNameText_TextChanged(object sender, EventArgs e)
		{
			_currentProject.Name = txtProjectName.Text;
		}

		/// <summary>
		/// An empty selection clears the highlight in layoutView; otherwise each selected row's
		/// part ID is passed to SetHighlightedPartById in turn.
		/// </summary>
		private void gridPartsOnLayouts_SelectionChanged(object sender, EventArgs e)
		{
			DataGridViewSelectedRowCollection selectedRows = gridPartsOnLayouts.SelectedRows;
			if (selectedRows == null)
				return;

			if (selectedRows.Count == 0)
				layoutView.ResetHighlightedPart();

			foreach (var item in selectedRows)
			{
				PartOnLayoutProxy proxy = (item as DataGridViewRow).DataBoundItem as PartOnLayoutProxy;
				layoutView.SetHighlightedPartById(proxy.GetID());		
			}
		}

		private void TabControl_Selected(object sender, TabControlEventArgs e)
		{
			UpdateStatusLabel();
		}

		private void fromProductStructureMenuItem_Click(object sender, EventArgs e)
		{
			// The returned text, null on success or cancel, goes straight to ShowErrorBox.
			ShowErrorBox(createProjectFromProductStructure());
		}

		/// <summary>
		/// Builds the figure, guillotine and linear projects from the active CAD document and saves
		/// each one as a .renvoro file in a folder next to the document. Then it opens one of
		/// them. Returns an error text, or null on success or when the user cancels.
		/// </summary>
		private string createProjectFromProductStructure()
		{
			if (!AskForSave())
				return null;

			if (SelroLia.Application.ActiveDocument == null)
				return Properties.Resources.Str_MissingActiveDocumentErr;

			Project[] multipleProject = OrderMaker.CreateMultipleProjectsFromOrder(SelroLia.Application.ActiveDocument, true);
			// Exactly three slots are expected, in figure, guillotine, linear order, matching the
			// paths below, and at least one of them must be non-null.
			if (multipleProject == null || (multipleProject.Count() != 3 || multipleProject.Count(x => x != null) == 0))
				return Properties.Resources.Str_NotLoadStructureProductErr;

			// With no folder path for the document there is nowhere to put the nesting folder, so
			// the panels are reset and an error is returned.
			if (String.IsNullOrWhiteSpace(SelroLia.Application.ActiveDocument.FilePath))
			{
				_partControl.Reset();
				_sheetControl.Reset();
				return Properties.Resources.Str_NotLoadStructureProductErr;
			}

			string docFilenameWithoutExt = Path.GetFileNameWithoutExtension(SelroLia.Application.ActiveDocument.FileName);
			// For a document named Table.ext the folder is Table_ followed by the Str_Nesting
			// text, placed in the document's folder.
			string folder = Path.Combine(SelroLia.Application.ActiveDocument.FilePath, docFilenameWithoutExt + "_" + Properties.Resources.Str_Nesting);
			try
			{
				// Directory.CreateDirectory also succeeds when the folder already exists; an
				// exception it throws is turned into an error text carrying its message.
				if (Directory.CreateDirectory(folder) == null)
					return Properties.Resources.Str_NotLoadStructureProductErr;
			}
			catch (Exception ex)
			{
				return Properties.Resources.Str_NotLoadStructureProductErr + "\n" + ex.Message;
			}

			string pathForRenvoroFigureFile = Path.Combine(folder, Properties.Resources.Str_FigureNesting + ".renvoro");
			string pathForRenvoroGuillotineFile = Path.Combine(folder, Properties.Resources.Str_GuillotineNesting + ".renvoro");
			string pathForRenvoroLinearFile = Path.Combine(folder, Properties.Resources.Str_LinearNesting + ".renvoro");

			bool saveFigure = false;
			bool saveGuillotine = false;
			bool saveLinear = false;

			if (multipleProject[0] != null)
			{
				// If the stream currently held points at the file about to be overwritten, it is
				// released first so SaveToFile can write there. The comparison ignores case, since
				// Windows paths do.
				if (_stream != null && String.Equals(_stream.Name, pathForRenvoroFigureFile, StringComparison.OrdinalIgnoreCase))
					ReleaseFile();

				saveFigure = multipleProject[0].SaveToFile(pathForRenvoroFigureFile, true);
			}
			if (multipleProject[1] != null)
			{
				if (_stream != null && String.Equals(_stream.Name, pathForRenvoroGuillotineFile, StringComparison.OrdinalIgnoreCase))
					ReleaseFile();

				saveGuillotine = multipleProject[1].SaveToFile(pathForRenvoroGuillotineFile, true);
			}
			if (multipleProject[2] != null)
			{
				if (_stream != null && String.Equals(_stream.Name, pathForRenvoroLinearFile, StringComparison.OrdinalIgnoreCase))
					ReleaseFile();

				saveLinear = multipleProject[2].SaveToFile(pathForRenvoroLinearFile, true);
			}

			// The document's default nesting type picks which saved file opens first, falling back
			// to the others in the order listed. For a linear default whose save failed but whose
			// figure save succeeded, the figure file is opened. If no file was saved, or the type
			// is none of these three, nothing is opened and null is still returned.
			switch (OrderMaker.GetDefaultNestingType(SelroLia.Application.ActiveDocument))
			{
				case ProjectNestingType.GuillotineCutting:
					if (saveGuillotine) { OpenFile(pathForRenvoroGuillotineFile); break; }
					if (saveFigure) { OpenFile(pathForRenvoroFigureFile); break; }
					if (saveLinear) { OpenFile(pathForRenvoroLinearFile); break; }
					break;
				case ProjectNestingType.FigureCutting:
					if (saveFigure) { OpenFile(pathForRenvoroFigureFile); break; }
					if (saveGuillotine) { OpenFile(pathForRenvoroGuillotineFile); break; }
					if (saveLinear) { OpenFile(pathForRenvoroLinearFile); break; }
					break;
				case ProjectNestingType.LinearCutting:
					if (saveLinear) { OpenFile(pathForRenvoroLinearFile); break; }
					if (saveFigure) { OpenFile(pathForRenvoroFigureFile); break; }
					if (saveGuillotine) { OpenFile(pathForRenvoroGuillotineFile); break; }
					break;
			}

            // Both tables are refreshed even when no file was opened.
            UpdatePartsTableView();
            UpdateSheetsTableView();
            return null;
		}


		/// <summary>
		/// A left click on empty grid space clears the selection and the current cell, so the
		/// selection handler sees zero rows and resets the highlighted part.
		/// </summary>
		private void gridPartsOnLayouts_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (this.gridPartsOnLayouts.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
				{
					gridPartsOnLayouts.ClearSelection();
					gridPartsOnLayouts.CurrentCell = null;
				}
			}
		}

		/// <summary>
		/// An empty handler keeps DataGridView's default error dialog from appearing for the
		/// defects grid.
		/// </summary>
		private void gridViewDefects_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{

		}


		/// <summary>
		/// Rerunning the selection handler after a sort rebuilds the layout view and part totals.
		/// </summary>
		private void gridViewLayouts_Sorted(object sender, EventArgs e)
		{
			gridViewLayouts_SelectionChanged(sender, e);
		}

		/// <summary>
		/// Rerunning the selection handler after a sort reapplies the part highlights.
		/// </summary>
		private void gridPartsOnLayouts_Sorted(object sender, EventArgs e)
		{
			gridPartsOnLayouts_SelectionChanged(sender, e);
		}

		/// <summary>
		/// Guillotine and figure boxes both write the same ImportLayerNameForParts setting; the
		/// project-type check decides which box is active.
		/// </summary>
		private void guilLayerNameSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.Settings.ImportLayerNameForParts = guilLayerNameSetting.Text;
            _currentProject.SetChanged();
        }

		private void figLayerNameSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsFigureType() || !_updateProjectParamaters)
                return;

            _currentProject.Settings.ImportLayerNameForParts = figPartsLayerNameText.Text;
            _currentProject.SetChanged();
        }

		private void figDirection_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsFigureType() || !_updateProjectParamaters)
                return;

            // Only the DirectionX and DirectionY indices are stored, so the combo box entries must
            // be in the enum's order; any other index leaves Direction unchanged.
            if (figDirectionCB.SelectedIndex == (int)FigureNestingParameters.NestingDirection.DirectionX ||
				figDirectionCB.SelectedIndex == (int)FigureNestingParameters.NestingDirection.DirectionY)
			{
				_currentProject.FigureParams.Direction = (FigureNestingParameters.NestingDirection)figDirectionCB.SelectedIndex;
			}
		}

		private void figStartingCorner_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsFigureType() || !_updateProjectParamaters)
                return;

            // Only indices within the LeftTop..RightBottom range of the enum are stored.
            if (figStartingCorner.SelectedIndex >= (int)FigureNestingParameters.StartingCorner.LeftTop &&
				figStartingCorner.SelectedIndex <= (int)FigureNestingParameters.StartingCorner.RightBottom)
			{
				// The selected index is cast straight to StartingCorner, so the combo box items
				// must follow the enum's order.
				_currentProject.FigureParams.StartFrom = (FigureNestingParameters.StartingCorner)figStartingCorner.SelectedIndex;
			}
		}

		private void figLayerNameForSheetsSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsFigureType() || !_updateProjectParamaters)
                return;

            _currentProject.Settings.ImportLayerNameForSheets = figSheetsLayerNameText.Text;
            _currentProject.SetChanged();
        }

		private void projectUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_updateProjectParamaters)
                return;

            // The selected item must be a Units object, because its Notation is read with no null
            // check.
            _currentProject.Settings.UnitNotation = (cmbProjectUnit.SelectedItem as Units).Notation;
        }

		private void showReport_Click(object sender, EventArgs e)
		{
            if (_currentProject == null)
                return;

			// The using block disposes the report form once its modal dialog closes.
			using (var form = new ReportForm(_currentProject))
			{
				form.ShowDialog();
			}
		}

		private void reportsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			showReport_Click(sender, e);
		}

		private void chkGuilIgnoreDefects_CheckedChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.GuillotineParams.IgnoreDefects = chkGuilIgnoreDefects.Checked;
			_currentProject.SetChanged();
        }

		private void linVisibleWidth_ValueChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsLinearType() || !_updateProjectParamaters)
                return;

            // Order matters: the width is stored first, the visible height is adjusted from it,
            // the layout view is rebuilt through the selection handler, and only then are the part
            // and sheet panels given the same width.
            _currentProject.LinearVisibleWidth = Convert.ToDouble(linVisibleWidth.Value);
            _currentProject.AdjustLinearNestingVisibleHeight(_currentProject.LinearVisibleWidth);
            gridViewLayouts_SelectionChanged(sender, e);
			_partControl.LinearPartWidth = _currentProject.LinearVisibleWidth;
			_sheetControl.LinearSheetWidth = _currentProject.LinearVisibleWidth;
            _currentProject.SetChanged();
        }

		/// <summary>
		/// Contour sheets are refreshed from their source profiles. A sheet that updates
		/// successfully is removed from the change tracker and marks the project changed, as the
		/// parts grid does. Other sheet types are skipped.
		/// </summary>
		private void updateSheetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// GetSelectedSheets must not return null here, since Count is called on its result
			// directly.
			var selectedSheets = GetSelectedSheets();
			if (selectedSheets.Count() == 0)
				return;

            using (var updater = new ProfileUpdating(GetProjectUnits()))
            {
                foreach (SheetDefinition sheetDefinition in selectedSheets)
                {
                    if (sheetDefinition is ContourSheet)
                    {
                        bool result = updater.UpdateSheet(sheetDefinition as ContourSheet);
                        if (result && _changedSheetsTracker != null)
                            _changedSheetsTracker.Remove(sheetDefinition.ID);
                        if (result)
                            _currentProject.SetChanged();
                    }
                }
            }

            UpdateSheetsTableView();

			// Selected sheets are fetched again after the table refresh, and the first one is
			// shown in the sheet panel.
			selectedSheets = GetSelectedSheets();
			if (selectedSheets != null && selectedSheets.Count() > 0 && selectedSheets.First() != null)
			{
				SheetDefinition foundSheetDefinition = selectedSheets.First();
				if (foundSheetDefinition == null)
				{
					_sheetControl.Reset();
					return;
				}
				_sheetControl.ShowSheet(foundSheetDefinition, _currentProject.IsLinearType());
			}
		}

		private void gridUsedMaterials_SelectionChanged(object sender, EventArgs e)
		{
			String material = GetSelectedUsedMaterial();
			// A null material means no row is selected, so the layouts list is left as it is.
			if (material == null)
				return;

			LoadSheetLayoutsByMaterial(material);
		}

		private void figRestMinArea_ValueChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.RestMinimalArea = Convert.ToDouble(figRestMinAreaValue.Value);
            _currentProject.SetChanged();
            // Rests are evaluated again so they reflect the new minimum area right away.
            EvaluateRests.EvaluateFigureRests(_currentProject);
        }

		private void figEnableNextGenAlgorithm_CheckedChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.EnableNextGen = figEnableNextGenAlgorithm.Checked;

			// The time-limit checkbox is usable only while the next-gen algorithm is enabled.
			figNextGenTimeLimitCheckBox.Enabled = figEnableNextGenAlgorithm.Checked;

            _currentProject.SetChanged();
        }

		private void figNextGenTimeLimitCheckBox_CheckedChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            // An unchecked box stores 0; checked with the value box at 30, it stores 30.
            _currentProject.FigureParams.NextGenTimeLimit = figNextGenTimeLimitCheckBox.Checked ? (int)figNextGenTimeLimitValue.Value : 0;

			// The value box is enabled only while the time limit is switched on.
			figNextGenTimeLimitValue.Enabled = figNextGenTimeLimitCheckBox.Checked;

            _currentProject.SetChanged();
        }

		private void figNextGenTimeLimitValue_ValueChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            // The value reaches NextGenTimeLimit only while the checkbox is on, but the project is
            // marked changed either way.
            if (figNextGenTimeLimitCheckBox.Checked)
				_currentProject.FigureParams.NextGenTimeLimit = (int)figNextGenTimeLimitValue.Value;
			
			_currentProject.SetChanged();
        }

		private void ClearResult()
		{
            if (_currentProject != null)
			{
				// After the result is dropped, ShowResult refreshes the result views.
				_currentProject.DropResult();
				ShowResult();
			}
		}

		private void clearResultMainMenu_Click(object sender, EventArgs e)
		{
			ClearResult();
        }

		private void ProjectForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Only F1 with no modifier keys opens help; marking the event handled stops further
			// processing of the key.
			if (e.KeyCode == Keys.F1 && e.Modifiers == Keys.None)
			{
				e.Handled = true;
				helpMenuItem_Click(this, new EventArgs());
			}
		}

		/// <summary>
		/// Only one dropped file is accepted. It must end in .renvoro, and unsaved changes are
		/// handled before it is opened.
		/// </summary>
		private void ProjectForm_DragDrop(object sender, DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(DataFormats.FileDrop))
				return;

			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (files != null && files.Count() > 1)
				return;

			// The extension check is case-sensitive, so a name ending in upper-case .RENVORO is
			// not opened.
			if (files[0].EndsWith(".renvoro"))
				if (AskForSave())
					OpenFile(files[0]);
		}

		/// <summary>
		/// A Link effect is shown only for a single .renvoro file. For anything else the effect
		/// is not set, so the drop is refused.
		/// </summary>
		private void ProjectForm_DragEnter(object sender, DragEventArgs e)
		{
			// Data without a file list makes GetData return null, and the handler exits without
			// setting an effect.
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (files == null || files.Count() > 1)
				return;

			if (!files[0].EndsWith(".renvoro"))
				return;

			e.Effect = DragDropEffects.Link;
		}

		private void figResolution_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            // The first entry stands for automatic resolution and is stored as 0; any other entry
            // is parsed from the combo text, with 0 passed to ParseNumbers.GetDouble as the second
            // argument.
            if (figResolution.SelectedIndex == 0)  // auto mode
				_currentProject.FigureParams.Resolution = 0;
			else
				_currentProject.FigureParams.Resolution = ParseNumbers.GetDouble(figResolution.Text, 0);
        }

		private void figResolution_TextChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            // Text equal to the localized Str_Auto also means automatic; this handler and the
            // index handler both store 0 for that case.
            if (figResolution.Text == Properties.Resources.Str_Auto)   // auto mode
				_currentProject.FigureParams.Resolution = 0;
			else
				_currentProject.FigureParams.Resolution = ParseNumbers.GetDouble(figResolution.Text, 0);
        }

		/// <summary>
		/// An empty name is refused and the box is set back to the stored name; setting Text raises
		/// TextChanged again, which then stores that non-empty name.
		/// </summary>
		private void updateAuxLinesLayerName(TextBox textBox)
		{
			if (String.IsNullOrEmpty(textBox.Text))
			{
				MessageBox.Show(Properties.Resources.Str_LayerNameCantBeEmpty, Properties.Resources.Str_Nesting,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBox.Text = _currentProject.Settings.ImportLayerNameForAuxLines;
				return;
			}
			_currentProject.Settings.ImportLayerNameForAuxLines = textBox.Text;
            _currentProject.SetChanged();
        }

		/// <summary>
		/// Guillotine and figure boxes share ImportLayerNameForAuxLines; the type check decides
		/// which box writes it.
		/// </summary>
		private void guilAuxLinesLayerSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            updateAuxLinesLayerName(guilAuxLinesLayerSetting);
        }

		private void figLayerNameForAuxLinesSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            updateAuxLinesLayerName(figAuxLinesLayerNameText);
        }

		/// <summary>
		/// Same empty-name rule as updateAuxLinesLayerName, applied to ImportLayerNameForAuxTexts.
		/// </summary>
		private void updateAuxTextsLayerName(TextBox textBox)
		{
			if (String.IsNullOrEmpty(textBox.Text))
			{
				MessageBox.Show(Properties.Resources.Str_LayerNameCantBeEmpty, Properties.Resources.Str_Nesting,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBox.Text = _currentProject.Settings.ImportLayerNameForAuxTexts;
				return;
			}
			_currentProject.Settings.ImportLayerNameForAuxTexts = textBox.Text;
			_currentProject.SetChanged();
		}
		/// <summary>
		/// Guillotine and figure boxes share ImportLayerNameForAuxTexts; the project-type check
		/// picks the active one.
		/// </summary>
		private void guilAuxTextsLayerSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsGuillotineType())
                return;

            if (!_updateProjectParamaters)
                return;

            updateAuxTextsLayerName(guilAuxTextsLayerSetting);
        }
		private void figLayerNameForAuxTextsSetting_TextChanged(object sender, EventArgs e)
		{
            if (_currentProject == null || !_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            updateAuxTextsLayerName(figAuxTextsLayerNameText);
        }
		private void figEnableMinimizeCutLength_CheckedChanged(object sender, EventArgs e)
        {
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.MinimizeCutLength = figEnableMinimizeCutLength.Checked;
            _currentProject.SetChanged();
        }

		private void figEnableExactNesting_CheckedChanged(object sender, EventArgs e)
		{
            if (!_currentProject.IsFigureType())
                return;

            if (!_updateProjectParamaters)
                return;

            _currentProject.FigureParams.EnableExactNesting = figEnableExactNesting.Checked;
            _currentProject.SetChanged();
        }

		/// <summary>
		/// The library choice also toggles the settings tables and the parts grid's Priority
		/// column, not just the stored value.
		/// </summary>
		private void figLibSelectionCB_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_currentProject.IsFigureType())
				return;

			if (!_updateProjectParamaters)
				return;

			showLibSpecificControls();

			//Show priority only for nestlib
			foreach (DataGridViewColumn c in gridViewParts.Columns)
			{
				if (c.Name == "Priority")
				{
					// The loop stops at the first column named Priority.
					c.Visible = _currentProject.FigureParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.NestLib;
					break;
				}
			}
		}

		/// <summary>
		/// The combo index is cast straight to CalculationLibrary, so the combo items must follow
		/// the enum's order.
		/// </summary>
		private void showLibSpecificControls()
		{
			FigureNestingParameters figParams = _currentProject.FigureParams;
			figParams.CalcLibrary = (FigureNestingParameters.CalculationLibrary)figLibSelectionCB.SelectedIndex;

			figAnyShapeOptimizationSettingsTable.Visible = figParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.AnyShape;
			figNestlibOptimizationSettingsTable.Visible = figParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.NestLib;

			// With NestLib, rows 2 and 3 copy row 1's height, so a row 1 height of 30 gives both
			// 30; with another library they drop to 0, hiding those rows.
			float nestLibSettingsTableHeight = figParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.NestLib ?
				projectFigureExtraProps.RowStyles[1].Height : 0;

			projectFigureExtraProps.RowStyles[2].Height = nestLibSettingsTableHeight;
			projectFigureExtraProps.RowStyles[3].Height = nestLibSettingsTableHeight;
		}
		#endregion
	}
}
