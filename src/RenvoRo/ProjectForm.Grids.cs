/*
 * Handles user work in the project form's parts, sheets and defects grids: it formats dimension
 * cells, highlights the current cell, colours out-of-date rows, maps keys to commands, validates
 * edits and drives the context menus. Edits from grid cells, property dialogs and clipboard
 * parsers go into _currentProject through UpdatePart, UpdateSheet, AddPart and AddSheet. After
 * that the table views are refreshed and _partControl or _sheetControl is redrawn.
 * _changedPartsTracker and _changedSheetsTracker hold the IDs of out-of-date rows: RowPrePaint
 * reads them to pick row colours, and successful profile updates remove IDs from them. The
 * simplification menu items are checked while the menu is locked, so their CheckedChanged handlers
 * act only on user clicks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
	/// <summary>
	/// Представляет собой занкладку проекта с tables, где отображается вся информация о проекте
	/// </summary>
	public partial class ProjectForm
	{
		#region Parts table action

		/// <summary>
		/// Событие форматирования ячейки
		/// </summary>
		private void gridViewParts_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// The index is range-checked first, so an index outside the column collection never
			// reaches the Columns indexer.
			int cIndex = e.ColumnIndex;
			if (cIndex < 0 || cIndex >= gridViewParts.Columns.Count)
				return;
			string columnName = gridViewParts.Columns[cIndex].Name;
			// Only the three dimension columns go through FormatDoubleValueForTable; every other
			// column keeps its bound value unchanged.
			if (columnName == "Width" || columnName == "Height" || columnName == "Length")
				e.Value = FormatDoubleValueForTable(e.Value);
			
			// When the grid has no current cell, selection colours are left as they are.
			if (gridViewParts.CurrentCell != null)
			{
				// The one cell that is both being formatted and current gets _currentCellColor as
				// its selection background, which sets it apart from other selected cells. Every
				// other cell is set back to the grid default, so a colour left from an earlier
				// current cell does not linger.
				if ((e.RowIndex == gridViewParts.CurrentCell.RowIndex) && (e.ColumnIndex == gridViewParts.CurrentCell.ColumnIndex))
				{
					e.CellStyle.SelectionBackColor = _currentCellColor;
					if (gridViewParts.CurrentCell is DataGridViewCheckBoxCell)
					{
						// For a check box cell, the colour is also written into the cell's own
						// Style, not only into the event's CellStyle.
						gridViewParts.CurrentCell.Style.SelectionBackColor = _currentCellColor;
					}
				} else
				{
					e.CellStyle.SelectionBackColor = gridViewParts.DefaultCellStyle.SelectionBackColor;
				}
			}
		}


		private void gridViewParts_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.ColumnIndex >= gridViewParts.ColumnCount)
				return;
			// Only a click on Color column content opens the dialog. On OK, Color.Name is stored
			// in the current row's Color cell; that is a known colour name or, for a custom
			// colour, its ARGB hex text. Cancel leaves the cell untouched.
			if (gridViewParts.Columns[e.ColumnIndex].Name == "Color")
			{
				ColorDialog dlg = new ColorDialog();
				dlg.AllowFullOpen = true;
				dlg.AnyColor = true;
				if (dlg.ShowDialog() == DialogResult.OK)
					gridViewParts.CurrentRow.Cells["Color"].Value = dlg.Color.Name;
			}
		}

		private void gridViewParts_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				var hitTestInfo = gridViewParts.HitTest(e.X, e.Y);
				int rowIndex = hitTestInfo.RowIndex;
			}
		}

		private void gridViewParts_CellLeave(object sender, DataGridViewCellEventArgs e)
		{
			// Committing on leaving a cell sends the edited value to the bound item at once,
			// instead of waiting until the row is left.
			gridViewParts.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// The shortcuts call the same menu and button handlers, so paste, delete and add behave
		/// exactly as they do from the context menu or toolbar.
		/// </summary>
		private void gridViewParts_KeyDown(object sender, KeyEventArgs e)
		{
			// =======Paste======
			// IF Ctrl+V or Shift+Insert
			if ((e.KeyCode == Keys.Insert && e.Modifiers == Keys.Shift) || (e.KeyCode == Keys.V && e.Modifiers == Keys.Control))
				pasteDataToolStripMenuItem_Click(sender, e);
			// =======Delete=======
			else if (e.KeyCode == Keys.Delete)
				DeletePartButton_Click(sender, new EventArgs());
			// =======Add new part=======
			else if (e.KeyCode == Keys.Return)
			{
				// Return adds a part only on the last row. For example, with 5 rows, Return on row
				// index 4 adds a part, while on index 2 it does nothing. CurrentRow must not be
				// null at this point.
				if (gridViewParts.CurrentRow.Index + 1 == gridViewParts.RowCount)
					AddPartButton_Click(sender, new EventArgs());
			}

		}

		/// <summary>
		/// Paints the whole row here: it picks the background from the tracker, paints the cells
		/// and header itself, then sets Handled so the default row painting is skipped.
		/// </summary>
		private void gridViewParts_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			DataGridViewRow row = gridViewParts.Rows[e.RowIndex];
			PartDefinitionProxy proxy= row.DataBoundItem as PartDefinitionProxy;
			if (proxy != null)
			{
				// Parts whose ID is in _changedPartsTracker get _outOfDateColour. Every other
				// bound row is reset to the window colour; this is needed because DefaultCellStyle
				// stays on the row after its ID leaves the tracker.
				int parID = proxy.GetPartID();
				if (_changedPartsTracker != null && _changedPartsTracker.Contains(parID))
					row.DefaultCellStyle.BackColor = _outOfDateColour;
				else
					row.DefaultCellStyle.BackColor = SystemColors.Window;
			}
			e.PaintCells(e.ClipBounds, DataGridViewPaintParts.All);
			// The header paint parts include everything except ContentBackground and ErrorIcon.
			e.PaintHeader(DataGridViewPaintParts.Background
			              | DataGridViewPaintParts.Border
			              | DataGridViewPaintParts.ContentForeground
			              | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
			e.Handled = true;
		}

		private void gridViewParts_Sorted(object sender, EventArgs e)
		{
			// After sorting, the parts selection handler is run again, as if the selection had
			// changed, so views that depend on the selection are refreshed.
			gridViewParts_SelectionChanged(sender, e);
		}

		#endregion

		#region Parts table drop-down list

		/// <summary>
		/// Выдает список материалов для выпадения
		/// </summary>
		private void gridViewParts_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// Only the PartMaterial column gets material autocomplete. The grid reuses one TextBox
			// editing control across text columns, so the else branch turns autocomplete off;
			// otherwise material suggestions would carry over into other columns.
			if (gridViewParts.Columns[gridViewParts.CurrentCell.ColumnIndex].Name == "PartMaterial")
			{
				TextBox txt = e.Control as TextBox;
				if (txt != null)
				{
					txt.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
					txt.AutoCompleteCustomSource = MaterialsListDropDown();
					txt.AutoCompleteSource = AutoCompleteSource.CustomSource;
				}
			}
			else
			{
				TextBox txt = e.Control as TextBox;
				if (txt != null)
				{
					txt.AutoCompleteMode = AutoCompleteMode.None;
					txt.AutoCompleteCustomSource = null;
					txt.AutoCompleteSource = AutoCompleteSource.None;
				}
			}
		}

		#endregion

		#region Parts context menu


		private void gridViewParts_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{

		}

		private void partContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// Which menu items are visible depends on how many whole rows are selected: none,
			// exactly one, or several.
			switch (gridViewParts.SelectedRows.Count)
			{
				case 0:
					pasteDataToolStripMenuItem.Visible = true;
					removePartToolStripMenuItem.Visible = false;
					updatePartToolStripMenuItem.Visible = false;
					propertiesToolStripMenuItem.Visible = false;
					simplificationToolStripMenuItem.Visible = false;
					break;
				case 1:
					removePartToolStripMenuItem.Visible = true;
					propertiesToolStripMenuItem.Visible = true;
					pasteDataToolStripMenuItem.Visible = true;
					IEnumerable<PartDefinition> parts = GetSelectedParts();
					// Simplification and update visibility are set only when exactly one part is
					// resolved from the selection; otherwise both items keep the visibility they
					// had before.
					if (parts.Count() == 1)
					{
						PartDefinition part = parts.First();
						// Simplification is offered only in figure projects and only for parts
						// that are not rectangles.
						if (_currentProject.IsFigureType()
						    && !part.IsRectangle())
						{
							simplificationToolStripMenuItem.Visible = true;
							// The lock stays on while the Checked flags are set from the part's
							// current mode. The CheckedChanged handlers test IsSimplifyMenuLocked,
							// so they do not re-simplify the part during this step.
							LockSimplifyMenu();
							noToolStripMenuItem.Checked = part.GetSimplificationMode()
								                              == PartDefinition.Simplification.None;
							rectToolStripMenuItem.Checked =
								part.GetSimplificationMode()
								== PartDefinition.Simplification.Rect;
							segmentsToolStripMenuItem.Checked =
								part.GetSimplificationMode()
								== PartDefinition.Simplification.Segments;
							arcsToolStripMenuItem.Checked = part.GetSimplificationMode() == PartDefinition.Simplification.Arcs;
							UnLockSimplifyMenu();
						}
						else
							simplificationToolStripMenuItem.Visible = false;
						updatePartToolStripMenuItem.Visible = part.IsUpdatable();
					}

					break;
				default:
					simplificationToolStripMenuItem.Visible = false;
					removePartToolStripMenuItem.Visible = true;
					// With several rows selected, the update item follows only the project type
					// and is not checked part by part.
					updatePartToolStripMenuItem.Visible = _currentProject.IsFigureType();
					propertiesToolStripMenuItem.Visible = true;
					pasteDataToolStripMenuItem.Visible = true;
					break;
			}
		}

		private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Nothing happens when no parts are selected. One part opens the single-part form;
			// several open the batch form.
			var parts = GetSelectedParts();
			if (parts.Count() == 0)
				return;
			PartPropertiesForm dlg = null;
			// The boolean flags come only from the project type. For example, the ninth argument
			// is true for non-figure projects, false for a figure project using AnyShape, and true
			// for a figure project using any other library.
			if (parts.Count() == 1)
				dlg = new PartPropertiesForm(parts.First(), GetProjectUnits(),
					_currentProject.IsLinearType(),
					_currentProject.IsFigureType() || _currentProject.IsGuillotineType(),
					false,
					_currentProject.IsFigureType(),
					_currentProject.IsFigureType(),
					!_currentProject.IsFigureType(),
					!_currentProject.IsFigureType() 
					|| _currentProject.FigureParams.CalcLibrary!= FigureNestingParameters.CalculationLibrary.AnyShape,
					_currentProject.IsFigureType(), 
					_currentProject.FigureParams.Flexure,
					MaterialsListDropDown());
			else
				dlg = new PartPropertiesForm(parts.ToList(), _currentProject.IsGuillotineType(),GetProjectUnits(), MaterialsListDropDown());

			dlg.StartPosition = FormStartPosition.CenterParent;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// On OK, each non-null result replaces the project part that has the same ID.
				foreach (var newPart in dlg.GetResult())
				{
					if (newPart == null)
						continue;
					_currentProject.UpdatePart(this, newPart.ID, newPart);
					// When the dialog reports that a part's profile was updated, the part is no
					// longer out of date. Its ID leaves the tracker, and the row repaints with the
					// normal background.
					if ((dlg != null) && (dlg.IsPartProfileUpdated(newPart.ID) && (_changedPartsTracker != null)))
						_changedPartsTracker.Remove(newPart.ID);
					// The table refresh and the preview run once per result, so after the loop the
					// preview shows the last part returned.
					UpdatePartsTableView();
					_partControl.ShowPart(newPart);
				}

			}
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			dlg.Dispose();
		}

		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DeletePartButton_Click(sender, e);
		}

		private void updateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var parts = GetSelectedParts();
			if (parts.Count() == 0)
				return;
			bool profileChange = false;
			// Each selected part is passed to ProfileUpdating. Parts it reports as updated are
			// removed from _changedPartsTracker, and profileChange records that at least one
			// changed.
			using (SelroLia.Nesting.CAD.ProfileUpdating dlg = new SelroLia.Nesting.CAD.ProfileUpdating(GetProjectUnits()))
			{
				foreach (PartDefinition part in parts)
				{
					if (dlg.UpdatePart(part))
					{
						if(_changedPartsTracker != null)
							_changedPartsTracker.Remove(part.ID);
						profileChange = true;
					}
				}
			}

			// The table is refreshed in every case, but the preview is invalidated only after at
			// least one profile change.
			UpdatePartsTableView();
			if (profileChange)
			{
				_currentProject.SetChanged();	// принудительно установим изменен - для возможности сохранения изм. проекта!
				_partControl.Invalidate();
			}
		}

		private void pasteDataToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Empty or whitespace clipboard text returns early, without marking the project
			// changed.
			var text = Clipboard.GetText();
			if (string.IsNullOrWhiteSpace(text))
				return;
			// The text is parsed according to the project type. Each parsed part is added, then
			// the table is refreshed once and the project is marked changed, even when no parts
			// were parsed.
			var parser = new ParsePartsClipboard(_currentProject.ProjectType, text);
			foreach (var part in parser.Parts)
				_currentProject.AddPart(part);
			UpdatePartsTableView();
			_currentProject.SetChanged();
		}

		#endregion
		
		#region Sheets context menu


		private void pasteSheetsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var text = Clipboard.GetText();
			if (string.IsNullOrWhiteSpace(text))
				return;
			// Works like the parts paste, but parses sheets, adds them and refreshes the sheets
			// table.
			var parser = new ParseSheetsClipboard(_currentProject.ProjectType, text);
			foreach (var part in parser.Sheets)
				_currentProject.AddSheet(part);
			UpdateSheetsTableView();
			_currentProject.SetChanged();
		}

		private void noToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			// Each simplification handler acts only when the project is a figure project, the menu
			// is unlocked and exactly one part is selected. This one resets the part in place and
			// marks the project changed directly.
			if (_currentProject.IsFigureType() && IsSimplifyMenuLocked() == false)
			{
				var parts = GetSelectedParts();
				if (parts.Count() == 1)
				{
					var part = parts.First();
					if (part == null)
						return;
					part.ResetSimplification();
					_currentProject.SetChanged();
					_partControl.ShowPart(part);
				}
			}
		}

		private void segmentsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentProject.IsFigureType() && IsSimplifyMenuLocked() == false)
			{
				var parts = GetSelectedParts();
				if (parts.Count() == 1)
				{
					var part = parts.First();
					if (part == null)
						return;
					// The part is replaced by a copy simplified with lines, using the project's
					// FigureParams.Flexure. UpdatePart stores the copy under the original ID.
					PartDefinition newPart = SelroLia.Nesting.GeometricTools.ProfileSimplifier.Simplify(part, SelroLia.Nesting.GeometricTools.ProfileSimplifier.Method.ByLines, _currentProject.FigureParams.Flexure);
					_currentProject.UpdatePart(this, part.ID, newPart);
					_partControl.ShowPart(part);
				}
			}
		}

		private void arcsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentProject.IsFigureType() && IsSimplifyMenuLocked() == false)
			{
				var parts = GetSelectedParts();
				if (parts.Count() == 1)
				{
					var part = parts.First();
					if (part == null)
						return;
					// Works like the segments handler, but uses ProfileSimplifier.Method.ByArcs.
					PartDefinition newPart = SelroLia.Nesting.GeometricTools.ProfileSimplifier.Simplify(part, SelroLia.Nesting.GeometricTools.ProfileSimplifier.Method.ByArcs, _currentProject.FigureParams.Flexure);
					_currentProject.UpdatePart(this, part.ID, newPart);
					_partControl.ShowPart(part);
				}
			}
		}

		private void rectToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentProject.IsFigureType() && IsSimplifyMenuLocked() == false)
			{
				var parts = GetSelectedParts();
				if (parts.Count() == 1)
				{
					var part = parts.First();
					if (part == null)
						return;
					// Unlike the lines and arcs variants, ByRect is given 0 instead of the
					// project's Flexure.
					PartDefinition newPart = SelroLia.Nesting.GeometricTools.ProfileSimplifier.Simplify(part, SelroLia.Nesting.GeometricTools.ProfileSimplifier.Method.ByRect, 0d);
					_currentProject.UpdatePart(this, part.ID, newPart);
					_partControl.ShowPart(part);
				}
			}
		}
		#endregion

		#region Sheets table context menu

		private void sheetContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// With no whole row selected, both sheet items are hidden; otherwise both are shown.
			if (gridViewSheets.SelectedRows.Count == 0)
			{
				sheetPropertiesToolStripMenuItem.Visible = false;
				updateSheetToolStripMenuItem.Visible = false;
				return;	
			}
			
			sheetPropertiesToolStripMenuItem.Visible = true;
			updateSheetToolStripMenuItem.Visible = true;
		}
		

		private void sheetPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var sheets = GetSelectedSheets();
			// One selected sheet is edited with the single-sheet form. Several sheets go to the
			// batch form, and an empty selection does nothing.
			if (sheets.Count() == 1)
			{
				SheetDefinition sheet = sheets.First();
				using (SheetPropertiesForm dlg = new SheetPropertiesForm(sheet, _currentProject.IsLinearType(), GetProjectUnits(), MaterialsListDropDown()))
				{
					dlg.StartPosition = FormStartPosition.CenterParent;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						var sheetDef = dlg.GetResult();
						// The sheet is updated only when the result list exists, is not empty and
						// its first entry is not null. Only that first entry replaces the sheet.
						if (sheetDef != null && sheetDef.Count != 0 && sheetDef.First() != null)
						{
							_currentProject.UpdateSheet(this, sheet.ID, sheetDef[0]);

							// A reported profile update takes the sheet's ID out of
							// _changedSheetsTracker, so the row loses the out-of-date colour on
							// the next repaint.
							if (dlg.SheetProfileUpdated(sheet.ID) && _changedSheetsTracker != null)
								_changedSheetsTracker.Remove(sheet.ID);

							UpdateSheetsTableView();
							if (sheetDef[0] == null)
								_sheetControl.Reset();
							else
								_sheetControl.ShowSheet(_currentProject.GetSheetByID(sheet.ID), _currentProject.IsLinearType());
						}
					}
				}
			}
			else if (sheets.Count() > 1)
			{
				using (SheetPropertiesForm dlg = new SheetPropertiesForm(sheets, _currentProject.ProjectType, GetProjectUnits(), MaterialsListDropDown()))
				{
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						// Each non-null result replaces the sheet with the same ID, and the
						// preview shows each updated sheet in turn. If the lookup after an update
						// returns null, the preview is reset and the remaining results are not
						// processed.
						foreach (var newSheet in dlg.GetResult())
						{
							if (newSheet == null)
								continue;
							_currentProject.UpdateSheet(this, newSheet.ID, newSheet);

							if (dlg.SheetProfileUpdated(newSheet.ID) && _changedSheetsTracker != null)
								_changedSheetsTracker.Remove(newSheet.ID);

							UpdateSheetsTableView();
							var newSheet0 = _currentProject.GetSheetByID(newSheet.ID);
							if (newSheet0 == null)
							{
								_sheetControl.Reset();
								return;
							}
							else
								_sheetControl.ShowSheet(newSheet0, _currentProject.IsLinearType());
						}
						return;
					}
				}
			}
		}

		#endregion

		#region Defects table actions

		private void gridViewDefects_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Finishing an edit in the defects table redraws the first selected sheet, so the
			// changed defect shows in the preview.
			IEnumerable<SheetDefinition> sheets = GetSelectedSheets();
			if (sheets != null && sheets.Count() != 0)
				_sheetControl.ShowSheet(sheets.First(), _currentProject.IsLinearType());
		}
		#endregion

		#region Defects table validation

		private void gridViewDefects_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Indexes outside the grid are ignored before the column and row indexers are used.
			if (e.ColumnIndex < 0 || e.ColumnIndex >= gridViewDefects.ColumnCount)
				return;
			if (e.RowIndex < 0 || e.RowIndex >= gridViewDefects.RowCount)
				return;
			string cellName = gridViewDefects.Columns[e.ColumnIndex].Name;
			DataGridViewRow row = gridViewDefects.Rows[e.RowIndex];
			// The row error is cleared first, so correcting a value removes an earlier message.
			// The new-row placeholder is never validated.
			row.ErrorText = "";
			if (row.IsNewRow) return;
			if (cellName == "X"
			    || cellName == "Y"
			    || cellName == "Width"
			    || cellName == "Height")
			{
				double num = -1; // new value will be not less to zero in any case
				// For position and size columns, a parsed result below zero cancels the edit,
				// which keeps focus in the cell, and shows the defect-position error on the row.
				if (ParseNumbers.GetDouble(e.FormattedValue.ToString(), num) < 0)
				{
					e.Cancel = true;
					row.ErrorText = RenvoRo.Properties.Resources.Str_NotCorrectPositionDefect;
				}
			}
		}

		#endregion

		#region Sheets table actions

		/// <summary>
		/// Событие форматирования ячейки
		/// </summary>
		private void gridViewDefects_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Works like the parts formatting, with X and Y in place of Length among the columns
			// formatted as numbers.
			int cIndex = e.ColumnIndex;
			if (cIndex < 0 || cIndex >= gridViewDefects.Columns.Count)
				return;
			string columnName = gridViewDefects.Columns[cIndex].Name;
			if (columnName == "Width" || columnName == "Height" || columnName == "X" || columnName == "Y")
				e.Value = FormatDoubleValueForTable(e.Value);

			if (gridViewDefects.CurrentCell != null)
			{
				if ((e.RowIndex == gridViewDefects.CurrentCell.RowIndex) && (e.ColumnIndex == gridViewDefects.CurrentCell.ColumnIndex))
				{
					e.CellStyle.SelectionBackColor = _currentCellColor;
				}
				else
				{
					e.CellStyle.SelectionBackColor = gridViewDefects.DefaultCellStyle.SelectionBackColor;
				}
			}
		}

		private void gridViewDefects_KeyDown(object sender, KeyEventArgs e)
		{
			// =======Delete=======
			if (e.KeyCode == Keys.Delete)
				DeleteDefectButton_Click(sender, e);
			// =======Add new defect=======
			else if (e.KeyCode == Keys.Return)
			{
				// As in the parts table, Return adds a defect only when the current row is the
				// last row.
				if (gridViewDefects.CurrentRow.Index + 1 == gridViewDefects.RowCount)
					AddDefectButton_Click(sender, new EventArgs());
			}
		}
		#endregion

		#region Sheets table validation
		/// <summary>
		/// Валидация таблиц
		/// </summary>
		private void gridViewSheets_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Unlike the defects validation, the indexes are used without a range check.
			string cellName = gridViewSheets.Columns[e.ColumnIndex].Name;
			DataGridViewRow row = gridViewSheets.Rows[e.RowIndex];
			row.ErrorText = "";
			if (gridViewSheets.Rows[e.RowIndex].IsNewRow) return;
			if (cellName == "Count")
			{
				int count = -1;
				// Count must parse as a whole Int32 greater than zero. For example, "4" passes,
				// while "0", "-3" and "2.5" are rejected because TryParse fails on the decimal
				// point.
				if (!Int32.TryParse(e.FormattedValue.ToString(), out count) || count <= 0)
				{
					e.Cancel = true;
					row.ErrorText = RenvoRo.Properties.Resources.Str_CheckCountDetails;
				}
			}
			else
			{
				if (cellName == "Length" || cellName == "Width" || cellName == "Height")
				{
					double length = -1; // new value will be not less to zero in any case
					// Sheet dimensions are rejected the same way as defect positions, when the
					// parsed value is below zero, but with the sheet-size message.
					if (ParseNumbers.GetDouble(e.FormattedValue.ToString(), length) < 0)
					{
						e.Cancel = true;
						row.ErrorText = RenvoRo.Properties.Resources.Str_CheckSheetSize;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Событие форматирования ячейки
		/// </summary>
		private void gridViewSheets_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Works like the parts table formatting, with the same three dimension columns and the
			// same check-box handling.
			int cIndex = e.ColumnIndex;
			if (cIndex < 0 || cIndex >= gridViewSheets.Columns.Count)
				return;
			string columnName = gridViewSheets.Columns[cIndex].Name;
			if (columnName == "Width" || columnName == "Height" || columnName == "Length")
				e.Value = FormatDoubleValueForTable(e.Value);
			
			if (gridViewSheets.CurrentCell != null)
			{
				if ((e.RowIndex == gridViewSheets.CurrentCell.RowIndex) && (e.ColumnIndex == gridViewSheets.CurrentCell.ColumnIndex))
				{
					e.CellStyle.SelectionBackColor = _currentCellColor;
					if (gridViewSheets.CurrentCell is DataGridViewCheckBoxCell)
					{
						gridViewSheets.CurrentCell.Style.SelectionBackColor = _currentCellColor;
					}
				} else
				{
					e.CellStyle.SelectionBackColor = gridViewSheets.DefaultCellStyle.SelectionBackColor;
				}
			}
		}


		private void gridViewSheets_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			int cIndex = gridViewSheets.CurrentCell.ColumnIndex;
			bool needCommitEdit = false;
			// A change in the Exclude check box column is committed as soon as the cell becomes
			// dirty, so the value reaches the bound item without leaving the cell. Other columns
			// commit as usual.
			if (gridViewSheets.Columns.Contains("Exclude") && cIndex == gridViewSheets.Columns["Exclude"].Index)
			{
				needCommitEdit = true;
			}
			if (needCommitEdit == true)
				gridViewSheets.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		private void gridViewSheets_SelectionChanged(object sender, EventArgs e)
		{
			// The status labels are refreshed and the preview is given every selected sheet before
			// the count decides which buttons are enabled.
			UpdateSheetsStatusLabels();

			IEnumerable<SheetDefinition> sheets = GetSelectedSheets();
			
			_sheetControl.ShowSheets(sheets, _currentProject.IsLinearType());

			// With no sheet selected, the preview is reset and the delete sheet and both defect
			// buttons are disabled.
			if (sheets.Count() == 0)
			{
				_sheetControl.Reset();
				btnDeleteSheet.Enabled = false;
				btnAddDefect.Enabled = false;
				btnDeleteDefect.Enabled = false;
			}
			else if (sheets.Count() == 1)
			{
				btnDeleteSheet.Enabled = true;
				btnAddDefect.Enabled = true;
				btnDeleteDefect.Enabled = true;
				// Defects are loaded only in guillotine projects. A single sheet loads its own ID,
				// and several sheets pass -1; adding and deleting defects is enabled only for a
				// single sheet.
				if (_currentProject.IsGuillotineType())
					LoadDefectsIntoTable(sheets.First().ID);
			}
			else
			{
				btnDeleteSheet.Enabled = true;
				btnAddDefect.Enabled = false;
				btnDeleteDefect.Enabled = false;
				if (_currentProject.IsGuillotineType())
					LoadDefectsIntoTable(-1);
			}
		}

		#region Sheets table action

		/// <summary>
		/// Обработка нажатий комбинаций кнопок на таблице
		/// </summary>
		private void gridViewSheets_KeyDown(object sender, KeyEventArgs e)
		{
			// =======Paste======
			// IF Ctrl+V or Shift+Insert
			if ((e.KeyCode == Keys.Insert && e.Modifiers == Keys.Shift) || (e.KeyCode == Keys.V && e.Modifiers == Keys.Control))
				pasteSheetsToolStripMenuItem_Click(sender, e);
			// =======Delete=======
			else if (e.KeyCode == Keys.Delete)
				DeleteSheetButton_Click(sender, new EventArgs());
			// =======Add new sheet=======
			else if (e.KeyCode == Keys.Return)
			{
				// As in the parts table, Return adds a sheet only when the current row is the last
				// row.
				if (gridViewSheets.CurrentRow.Index + 1 == gridViewSheets.RowCount)
					AddSheetButton_Click(sender, new EventArgs());
			}
		}

		private void gridViewSheets_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			DataGridViewRow row = gridViewSheets.Rows[e.RowIndex];
			// Only rows bound to TwoDimSheetProxy get their background chosen from
			// _changedSheetsTracker. Rows bound to other types keep their existing style, while
			// the painting below is the same for all rows.
			var proxy = row.DataBoundItem as TwoDimSheetProxy;
			if (proxy != null)
			{
				int sheetID = proxy.GetObjectID();
				if (_changedSheetsTracker != null && _changedSheetsTracker.Contains(sheetID))
					row.DefaultCellStyle.BackColor = _outOfDateColour;
				else
					row.DefaultCellStyle.BackColor = SystemColors.Window;
			}
			e.PaintCells(e.ClipBounds, DataGridViewPaintParts.All);
			e.PaintHeader(DataGridViewPaintParts.Background
			              | DataGridViewPaintParts.Border
			              | DataGridViewPaintParts.ContentForeground
			              | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
			e.Handled = true;
		}

		private void gridViewSheets_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewRow row = gridViewSheets.Rows[e.RowIndex];
			DataGridViewColumn col = gridViewSheets.Columns[e.ColumnIndex];
			// After a dimension edit on a two-dimensional sheet row (Length, Width or Height), the
			// sheet is looked up by ID again and redrawn, so the preview shows the new size.
			if (row != null && row.DataBoundItem is TwoDimSheetProxy)
			{
				TwoDimSheetProxy proxy = row.DataBoundItem as TwoDimSheetProxy;
				if (  (col != null && col.DataPropertyName == "Length")
				   || (col.DataPropertyName == "Width")
				   || (col.DataPropertyName == "Height"))
				{
					RectangularSheet sheet = _currentProject.GetSheetByID(proxy.GetObjectID()) as RectangularSheet;
					_sheetControl.ShowSheet(sheet, _currentProject.IsLinearType());
				}
			}
			// Linear sheet rows redraw only after a Length edit. Their ID comes from GetSheetID
			// instead of GetObjectID.
			if (row != null && row.DataBoundItem is LinearSheetProxy)
			{
				var proxy = row.DataBoundItem as LinearSheetProxy;
				if (col != null && col.DataPropertyName == "Length")
				{
					RectangularSheet sheet  = _currentProject.GetSheetByID(proxy.GetSheetID()) as RectangularSheet;
					_sheetControl.ShowSheet(sheet, _currentProject.IsLinearType());
				}
			}
		}

		#endregion
	}
}
