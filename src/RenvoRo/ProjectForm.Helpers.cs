/*
 * Lays out the part, result-part and defect grids, reads the user's selections back as project
 * objects, and moves a project between disk and the form. A file is opened or saved through a
 * single FileStream kept in _stream, which stays open while the project is loaded and is closed by
 * ReleaseFile before any other file is opened or saved. Successful loads and every insert routine
 * end in LoadProject, and the mode-switch routines show only the property panel that matches the
 * current project type. Window placement is kept in the registry as "X:Y:W:H" or "max" and clamped
 * to the primary screen on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Data;
using System.IO;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.UI;
using SelroLia.Nesting.Graphics;
using System.Collections;
using SelroLia.Nesting;
using SelroLia.Model;
using RenvoRo.LayoutControl;
using RenvoRo;
using System.Windows;
using SelroLia.Nesting.DOCs;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace RenvoRo
{
    public partial class ProjectForm : System.Windows.Forms.Form, INotifiable
    {
        private void preparePartsColumns(DataGridView grid)
        {
            // Any open cell edit is cancelled first, so no editor stays on a column that is about
            // to be removed; columns and rows are then rebuilt from scratch, so repeated calls do
            // not pile up columns.
            grid.CancelEdit();
            // With automatic generation off, binding a data source later adds no columns beyond
            // the ones created below.
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            grid.Rows.Clear();

            grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
            // The row header width follows its header contents, so it grows as the row numbers get
            // longer.
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grid.RowHeadersDefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);
            grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            grid.AddTextBoxColumn("Name", Properties.Resources.Str_Name, 120, Properties.Resources.Str_Name);
            grid.AddTextBoxColumn("PartNotation", Properties.Resources.Str_PartNotation, 130, Properties.Resources.Str_PartNotation);
            grid.AddTextBoxColumn("PartMaterial", Properties.Resources.Str_Material, 110, Properties.Resources.Str_Material);

            // A linear project gets one dimension column named "Length". Every other type gets
            // "Height" and "Width", and the "Height" column is still captioned with Str_Length.
            // The HighlightLast… methods rely on these column names.
            if (_currentProject.IsLinearType())
            {
                grid.AddTextBoxColumn("Length", Properties.Resources.Str_Length, 70, Properties.Resources.Str_Length, DataGridViewContentAlignment.MiddleRight).DefaultCellStyle.Format = _tableFloatFormat;
            }
            else
            {
                grid.AddTextBoxColumn("Height", Properties.Resources.Str_Length, 70, Properties.Resources.Str_Length, DataGridViewContentAlignment.MiddleRight).DefaultCellStyle.Format = _tableFloatFormat;
                grid.AddTextBoxColumn("Width", Properties.Resources.Str_Width, 70, Properties.Resources.Str_Width, DataGridViewContentAlignment.MiddleRight).DefaultCellStyle.Format = _tableFloatFormat;
            }

            grid.AddTextBoxColumn("Count", Properties.Resources.Str_Count, 60, Properties.Resources.Str_Count, DataGridViewContentAlignment.MiddleRight);

            // The stock-count column exists only for linear and guillotine projects.
            if (_currentProject.IsLinearType() || _currentProject.IsGuillotineType())
            {
                grid.AddTextBoxColumn("InStock", Properties.Resources.Str_InStock, 60, Properties.Resources.Str_CountToStock, DataGridViewContentAlignment.MiddleRight);
            }

            grid.AddTextBoxColumn("Priority", Properties.Resources.Str_Priority, 60, Properties.Resources.Str_PriorityToolTip, DataGridViewContentAlignment.MiddleRight);
            // The Color column is created but hidden, so code can still read the value by name
            // without the user seeing it.
            grid.AddTextBoxColumn("Color", Properties.Resources.Str_Color, 30, Properties.Resources.Str_Color).Visible = false;
            // Turn is offered for guillotine and figure projects, and Overturn only for figure
            // projects. A linear grid therefore has Exclude as its only check box.
            if (_currentProject.IsGuillotineType() || _currentProject.IsFigureType())
            {
                grid.AddCheckBoxColumn("Turn", Properties.Resources.Str_Turn, 50, Properties.Resources.Str_TurnDetail);
            }
            if (_currentProject.IsFigureType())
            {
                grid.AddCheckBoxColumn("Overturn", Properties.Resources.Str_Overturn, 50, Properties.Resources.Str_OverturnDetails);
            }
            grid.AddCheckBoxColumn("Exclude", Properties.Resources.Str_Exclude, 50, Properties.Resources.Str_ExcludedFromCalc);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        private void prepareResultPartsColumns(DataGridView grid)
        {
            grid.CancelEdit();
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            // The data source is detached before Rows.Clear, because a DataGridView throws when
            // its rows are cleared while it is data-bound.
            grid.DataSource = null;
            grid.Rows.Clear();

            grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grid.RowHeadersDefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);

            // The result grid has only three columns (name, notation and count) and none depend on
            // the project type.
            grid.AddTextBoxColumn("Name", Properties.Resources.Str_Name, 100, Properties.Resources.Str_Name);
            grid.AddTextBoxColumn("PartNotation", Properties.Resources.Str_PartNotation, 130, Properties.Resources.Str_PartNotation);
            grid.AddTextBoxColumn("Count", Properties.Resources.Str_Count, 60, Properties.Resources.Str_Count, DataGridViewContentAlignment.MiddleRight);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        private void prepareDefectsColumns(DataGridView grid)
        {
            grid.CancelEdit();
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            grid.Rows.Clear();

            grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grid.RowHeadersDefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);

            // Defect columns hold the position (X, Y) and size. As in the parts grid, the "Height"
            // column is captioned with Str_Length.
            grid.AddTextBoxColumn("Name", Properties.Resources.Str_DefectName, 100, Properties.Resources.Str_DefectName);
            grid.AddTextBoxColumn("X", "X", 40, Properties.Resources.Str_PositionX, DataGridViewContentAlignment.MiddleRight);
            grid.AddTextBoxColumn("Y", "Y", 40, Properties.Resources.Str_PositionY, DataGridViewContentAlignment.MiddleRight);
            grid.AddTextBoxColumn("Height", Properties.Resources.Str_Length, 40, Properties.Resources.Str_Length, DataGridViewContentAlignment.MiddleRight);
            grid.AddTextBoxColumn("Width", Properties.Resources.Str_Width, 40, Properties.Resources.Str_Width, DataGridViewContentAlignment.MiddleRight);
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Метод, возвращающий выбранные в представлении списка деталей прокту детали
        /// </summary>
        /// <remarks>В случае, когда в текущем проекте оказывается определена та или иная деталь - она возвращается</remarks>
        /// <returns>Список деталей из проекта. Если выбранных деталей нет - метод возвращает пустой список</returns>
        private IEnumerable<PartDefinition> GetSelectedParts()
        {
            // Each selected row is mapped back to the project's own PartDefinition by ID. A row
            // whose bound item is not a PartDefinitionProxy, or whose ID the project no longer
            // knows, is skipped. With no selection the list is empty.
            List<PartDefinition> returnList = new List<PartDefinition>();
            foreach (DataGridViewRow selectedPart in this.gridViewParts.SelectedRows)
            {
                PartDefinitionProxy part = selectedPart.DataBoundItem as PartDefinitionProxy;

                if (part != null)
                {
                    PartDefinition part2 = _currentProject.GetPartByID(part.GetPartID());

                    if(part2 != null)
                    {
                        returnList.Add(part2);
                    }
                }
            }
            // The collected list is reversed from the order in which SelectedRows enumerates the
            // rows.
            returnList.Reverse();
            return returnList;
        }

        /// <summary>
        /// Метод, возвращающий выбранные в представлении списка заготовки из проекта
        /// </summary>
        /// <remarks>В случае, когда в текущем проекте оказывается определена та или иная заготовка - она возвращается</remarks>
        /// <returns>Список заготовок из проекта. Если выбранных заготовок нет - метод возвращает пустой список</returns>
        private IEnumerable<SheetDefinition> GetSelectedSheets()
        {
            List<SheetDefinition> returnList = new List<SheetDefinition>();

            // Two kinds of proxy can be bound here. A two-dimensional sheet is looked up in the
            // project by its ID, while a linear sheet is taken directly from its proxy. Rows bound
            // to anything else are ignored.
            foreach (DataGridViewRow selectedSheet in this.gridViewSheets.SelectedRows)
            {
                TwoDimSheetProxy twoDimSheet = selectedSheet.DataBoundItem as TwoDimSheetProxy;

                if (twoDimSheet != null)
                {
                    returnList.Add(_currentProject.GetSheetByID(twoDimSheet.GetObjectID()));
                    continue;
                }
                LinearSheetProxy linerSheet = selectedSheet.DataBoundItem as LinearSheetProxy;

                if(linerSheet != null)
                {
                    returnList.Add(linerSheet.GetObject());
                }
            }
            returnList.Reverse();
            return returnList;
        }

        /// <summary>
        /// Метод, возвращающий выбранный в представлении списка дефектов дефект из проекта
        /// </summary>
        /// <remarks>В случае, когда в текущем проекте оказывается определен тот или иной дефект - он возвращается</remarks>
        /// <returns>Дефект из проекта. Если он не определен, метод вернет null</returns>
        private Defect GetSelectedDefect()
        {
            DataGridViewSelectedRowCollection selectedDefects = this.gridViewDefects.SelectedRows;

            // A defect is returned only when exactly one row is selected. Zero or several selected
            // rows give null, as does a row bound to something other than a DefectProxy.
            if (selectedDefects.Count == 1)
            {
                DefectProxy item = selectedDefects[0].DataBoundItem as DefectProxy;

                if (item == null)
                {
                    return null;
                }
                return item.GetObject();
            }
            return null;
        }

        public bool OpenFile(string path)
        {
            // Blank paths and missing files return false with no message and leave the current
            // file untouched.
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            if (!File.Exists(path))
            {
                return false;
            }

            // The current project's stream is closed before the new file is even tried. From here
            // on, a failure leaves the form with no file held open.
            this.ReleaseFile();

            try
            {
                // The stream is opened for reading and writing and kept in _stream after a
                // successful load. Any exception while opening is reported as "project already
                // opened", whatever its cause.
                this._stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
            }
            catch (Exception)
            {
                ShowErrorBox(Properties.Resources.Str_ProjectIsAlreadyOpened);
                return false;
            }

            if(_stream == null)
            {
                return false;
            }

            Project prj = null;
            try
            {
                // The load, and the DOCs refresh that follows it, run inside one try block. An
                // exception from either is shown together with its message, the stream is
                // released, and the method returns false.
                prj = Project.Load(_stream);

                if (prj == null)
                {
                    ShowErrorBox(Properties.Resources.Str_NotLoadProjectErr);
                    this.ReleaseFile();
                    return false;
                }

                // Only a project that carries a DOCs project GUID has its data pulled from DOCs,
                // and this happens before the type check below.
                if (prj.DOCsProjectGuid != Guid.Empty)
                {
                    this.LoadDataFromDOCs(prj);
                }
            }
            catch (Exception ex)
            {
                ShowErrorBox(Properties.Resources.Str_NotLoadProjectErr + "\n" + ex.Message);
                this.ReleaseFile();
                return false;
            }

            // Figure projects need _hasAPI. Without it, the file is released again even though it
            // loaded successfully.
            if (!this._hasAPI && prj.IsFigureType())
            {
                ShowErrorBox(Properties.Resources.Str_NotSupportedProjectsErr);
                this.ReleaseFile();
                return false;
            }

            // The path is stored before LoadProject runs, so that the call (with true as its
            // second argument) already sees the new file path.
            this._projectFilepath = path;
            this.LoadProject(prj, true);
            return true;
        }

        /// <summary>
        /// Метод, загружающий данные из DOCs
        /// </summary>
        /// <param name="project">Проект</param>
        private void LoadDataFromDOCs(Project project)
        {
            // DOCs data is loaded only when the gateway is enabled and Connect() succeeds.
            // Otherwise the project stays exactly as it was read from the file. Exceptions are
            // left to the caller, and OpenFile catches them.
            if (DOCsGateway.DOCsEnable && DOCsGateway.Instance.Connect())
            {
                DOCsGateway.Instance.LoadDataFromDOCsProject(project);
            }
        }

        /// <summary>
        /// Экспортированный ДД получает доступ к ProjectForm
        /// </summary>
        public Document ExportResult => this._exportResult;

        /// <summary>
        /// Метод, вставляющий в проект найденные команды "Обозначить контур"
        /// </summary>
        /// <param name="parts">Таблица деталей, найденная при обозначении</param>
        public void InsertAreasParts(List<PartDefinition> parts)
        {
            // An empty list only shows the "not one hatch converted" message and leaves the
            // project and the view unchanged.
            if (parts.Count == 0)
            {
                ShowErrorBox(Properties.Resources.Str_NotOneHatchConverted);
                return;
            }

            foreach (PartDefinition part in parts)
            {
                _currentProject.AddPart(part);
            }

            // The view is rebuilt once, after all parts have been added, rather than once per
            // part.
            LoadProject(_currentProject, false);
        }

        /// <summary>
        /// Метод, вставляющий в проект найденные команды "Обозначить контур"
        /// </summary>
        /// <param name="sheets">Таблица заготовок, найденная при обозначении</param>
        public void InsertAreasSheets(List<SheetDefinition> sheets)
        {
            // An empty list shows the same message as for parts and leaves the project unchanged.
            if (sheets.Count == 0)
            {
                ShowErrorBox(Properties.Resources.Str_NotOneHatchConverted);
                return;
            }

            foreach (SheetDefinition sheet in sheets)
            {
                _currentProject.AddSheet(sheet);
            }

            LoadProject(_currentProject, false);
        }

        /// <summary>
        /// Метод, вставляющий в проект деталь
        /// </summary>
        /// <param name="part">Деталь для вставки</param>
        public void InsertPart(PartDefinition part)
        {
            // The part is added only to guillotine and figure projects. In a linear project it is
            // silently ignored, but the view is still reloaded.
            if (_currentProject.IsGuillotineType() || _currentProject.IsFigureType())
            {
                _currentProject.AddPart(part);
            }

            LoadProject(_currentProject, false);
        }

        /// <summary>
        /// Метод, вставляющий в проект новую заготовку
        /// </summary>
        /// <param name="sheet">Заготовка для вставки</param>
        public void InsertSheet(SheetDefinition sheet)
        {
            // Sheets are added for every project type, and the view is then reloaded with false as
            // the second argument.
            _currentProject.AddSheet(sheet);
            LoadProject(_currentProject, false);
        }

        /// <summary>
        /// Метод, проверяющий, идет ли сейчас расчет
        /// </summary>
        public bool InCalc()
        {
            // Reports the _calcInProgress flag as it stands.
            return _calcInProgress;
        }

        /// <summary>
        /// Метод, проверяющий действия в случае если окно закроется
        /// </summary>
        public bool TrySaveOnExit()
        {
            // True means the caller may go ahead and close: nothing needed saving, the user chose
            // No, or the save succeeded. False means the user cancelled or the save failed.
            return this.AskForSave();
        }

        public bool IsInLinearMode()
        {
            // Dereferences _currentProject, so a project must be loaded before this is called; the
            // same applies to IsInGuillotineMode.
            return _currentProject.IsLinearType();
        }

        public bool IsInGuillotineMode()
        {
            return _currentProject.IsGuillotineType();
        }

        private void UpdateFormTitle()
        {
            string projType = null;

            // With no project the brackets are left empty. If none of the three type checks
            // matches, projType stays null, and string concatenation treats null as an empty
            // string.
            if (_currentProject == null)
            {
                projType = "";
            }
            else if (_currentProject.IsFigureType())
            {
                projType = Properties.Resources.Str_FigureNesting;
            }
            else if (_currentProject.IsGuillotineType())
            {
                projType = Properties.Resources.Str_GuillotineNesting;
            }
            else if (_currentProject.IsLinearType())
            {
                projType = Properties.Resources.Str_LinearNesting;
            }
            // For example, a guillotine project saved at C:\a.renvoro gives productName + " [" +
            // Str_GuillotineNesting + "] - C:\a.renvoro". An unsaved project has no path suffix.
            Text = productName + " [" + projType + "]";
            if (!string.IsNullOrEmpty(_projectFilepath))
            {
                Text = Text + " - " + _projectFilepath;
            }
        }

        private void EnableParametersHandlers(bool enable)
        {
            // Only stores the flag in _updateProjectParamaters; this method does nothing else.
            _updateProjectParamaters = enable;
        }

        /// <summary>
        /// Метод, переключающий в режим линейного раскроя
        /// </summary>
        private void SwitchFormToLinearMode()
        {
            // Each of the three switch methods does nothing unless the project is of its own kind.
            // Only the matching method changes the panels.
            if (!_currentProject.IsLinearType())
            {
                return;
            }
            projectPropertiesLinear.Visible = true;
            projectPropertiesLinear.Enabled = true;
            projectPropertiesFigure.Visible = false;
            projectPropertiesFigure.Enabled = false;
            projectPropertiesGuillotine.Visible = false;
            projectPropertiesGuillotine.Enabled = false;
            // Defects apply only in guillotine mode. Here the defect group is disabled and the
            // lower split panel is both collapsed and hidden.
            groupDefects.Enabled = false;
            sheetsDefectsSplit.Panel2Collapsed = true;
            sheetsDefectsSplit.Panel2.Hide();
        }

        /// <summary>
        /// Метод, переключающий в режим гильотинного раскроя
        /// </summary>
        private void SwitchFormToGuillotineMode()
        {
            if (!_currentProject.IsGuillotineType())
            {
                return;
            }
            projectPropertiesGuillotine.Visible = true;
            projectPropertiesGuillotine.Enabled = true;
            projectPropertiesFigure.Visible = false;
            projectPropertiesFigure.Enabled = false;
            projectPropertiesLinear.Visible = false;
            projectPropertiesLinear.Enabled = false;
            // Guillotine mode is the only mode that enables the defect group and shows the lower
            // panel of sheetsDefectsSplit.
            groupDefects.Enabled = true;
            sheetsDefectsSplit.Panel2Collapsed = false;
            sheetsDefectsSplit.Panel2.Show();
        }

        /// <summary>
        /// Метод, переключающий проект в режим фигурного раскроя
        /// </summary>
        private void SwitchFormToFigureMode()
        {
            if (!_currentProject.IsFigureType())
            {
                return;
            }
            projectPropertiesFigure.Visible = true;
            projectPropertiesFigure.Enabled = true;
            projectPropertiesGuillotine.Visible = false;
            projectPropertiesGuillotine.Enabled = false;
            projectPropertiesLinear.Visible = false;
            projectPropertiesLinear.Enabled = false;
            // Figure mode hides the defect panel in the same way as linear mode.
            groupDefects.Enabled = false;
            sheetsDefectsSplit.Panel2Collapsed = true;
            sheetsDefectsSplit.Panel2.Hide();
        }

        private void UnLockSimplifyMenu()
        {
            // These three methods only set and read _lockSimplifyMenu; they do nothing else.
            _lockSimplifyMenu = false;
        }
        private void LockSimplifyMenu()
        {
            _lockSimplifyMenu = true;
        }
        private bool IsSimplifyMenuLocked()
        {
            return _lockSimplifyMenu;
        }

        /// <summary>
        /// Метод, сохраняющий позицию окна в реестр
        /// </summary>
        private void SaveWindowPosition()
        {
            // The fixed vendor key under HKEY_CURRENT_USER must already exist, or nothing is
            // saved. Only the regPath subkey beneath it is created when it is missing.
            using (RegistryKey bpKey = Registry.CurrentUser.OpenSubKey("Software\\IxviVel", true))
            {
                if (bpKey == null)
                {
                    return;
                }
                RegistryKey nestingKey = bpKey.OpenSubKey(regPath, true);
                if (nestingKey == null)
                {
                    nestingKey = bpKey.CreateSubKey(regPath);
                    if (nestingKey == null)
                    {
                        return;
                    }
                }
                
                // The position is written as "X:Y:Width:Height", for example "100:50:800:600" for
                // a window at (100,50) sized 800×600. LoadWindowPosition expects exactly this
                // four-part, colon-separated format.
                string windowPosition = string.Join(":", new[] {
                this.Location.X,
                this.Location.Y,
                base.Width,
                base.Height });

                // A maximised window stores "max" instead of coordinates, so its restored bounds
                // are not saved.
                if (System.Windows.Forms.FormWindowState.Maximized == this.WindowState)
                {
                    windowPosition = "max";
                }

                try
                {
                    nestingKey.SetValue("WindowPosition", windowPosition);
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }
                finally
                {
                    nestingKey.Dispose();
                }
            }
        }
        /// <summary>
        /// Метод, загружающий позицию окна из реестра
        /// </summary>
        private void LoadWindowPosition()
        {
            // The key is opened read-only at the same parent path plus regPath that
            // SaveWindowPosition writes. A missing key leaves the window at its default placement.
            using (RegistryKey bpKey = Registry.CurrentUser.OpenSubKey("Software\\IxviVel\\" + regPath))
            {
                if (bpKey == null)
                {
                    return;
                }

                string windowPosition = bpKey.GetValue("WindowPosition", "").ToString();

                // An empty value changes nothing. "max" maximises the window, and anything else
                // must split into exactly four parts, or the method returns without moving the
                // window.
                if (windowPosition != "")
                {
                    if (windowPosition == "max")
                    {
                        this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    }
                    else
                    {
                        string[] windowPositionParameters = windowPosition.Split(new[] { ':' });
                        if (windowPositionParameters.Length != 4)
                        {
                            return;
                        }

                        int[] windowPositionCoordinates = new int[4];
                        for (int windowPositionParametrNumber = 0; windowPositionParametrNumber < 4; windowPositionParametrNumber++)
                        {
                            // Each part is converted with ParseNumbers.GetInt, with 0 as its
                            // second argument.
                            windowPositionCoordinates[windowPositionParametrNumber] = ParseNumbers.GetInt(windowPositionParameters[windowPositionParametrNumber], 0);
                        }

                        // Only the primary screen is used for clamping. A window saved on another
                        // monitor outside the primary screen's range is therefore pulled back to 0
                        // on that axis.
                        Rectangle screenResolution = Screen.PrimaryScreen.Bounds;

                        // X and Y must lie within [0, width) and [0, height) of the primary
                        // screen, and width and height are capped at the screen size. For example,
                        // on a 1920×1080 screen "2500:-10:2400:900" becomes location (0,0) with
                        // size 1920×900.
                        if (windowPositionCoordinates[0] < 0 || windowPositionCoordinates[0] >= screenResolution.Width)
                        {
                            windowPositionCoordinates[0] = 0;
                        }
                        if (windowPositionCoordinates[1] < 0 || windowPositionCoordinates[1] >= screenResolution.Height)
                        {
                            windowPositionCoordinates[1] = 0;
                        }

                        windowPositionCoordinates[2] = Math.Min(windowPositionCoordinates[2], screenResolution.Width);
                        windowPositionCoordinates[3] = Math.Min(windowPositionCoordinates[3], screenResolution.Height);

                        this.Location = new System.Drawing.Point(windowPositionCoordinates[0], windowPositionCoordinates[1]);
                        base.Width = windowPositionCoordinates[2];
                        base.Height = windowPositionCoordinates[3];
                    }
                }
            }
        }

        /// <summary>
        /// Метод, вызывающий появления сообщения об ошибки
        /// </summary>
        /// <param name="text">Текст ошибки</param>
        private void ShowErrorBox(string text)
        {
            // Null or empty text shows nothing. Otherwise a modal OK box owned by this form is
            // shown with the exclamation icon.
            if (!string.IsNullOrEmpty(text))
            {
                MessageBox.Show(this, text, Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Метод, вызывающий появления информационного сообщения
        /// </summary>
        /// <param name="text">Текст инфо-сообщения</param>
        private void ShowInfoBox(string text)
        {
            // Same as ShowErrorBox but with the information (asterisk) icon. Empty text is skipped
            // as well.
            if (!string.IsNullOrEmpty(text))
            {
                MessageBox.Show(this, text, Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void UpdatePartsTableView()
        {
            // The current row index is remembered so that the caret can return to the same row
            // number after the list is synchronised. -1 means there was no current row, and then
            // nothing is restored.
            int position = -1;

            if (this.gridViewParts.CurrentRow != null)
            {
                position = this.gridViewParts.CurrentRow.Index;
            }

            // The proxy list is synchronised first, then the rotation and overturn check boxes,
            // and only then is the grid repainted. This order lets the refresh show the
            // synchronised values.
            this._partsListView.SynchronizeList();
            SyncRotationCheck();
            SyncOverturnCheck();

            this.gridViewParts.Refresh();

            if (position != -1)
            {
                // The current cell is restored to the first column of the remembered row index,
                // whichever column was current before.
                this.gridViewParts.CurrentCell = this.gridViewParts.Rows[position].Cells[0];
            }
        }

        private void UpdateSheetsTableView()
        {
            this._sheetsListView.SynchronizeList();
            this.gridViewSheets.Refresh();
        }

        private void HighlightLastPartAndStartEditDims()
        {
            // Selects the last row, in its "Length" column if the grid has one and otherwise in
            // "Height", then starts editing with the cell text selected (BeginEdit(true)). The
            // same pattern is repeated below for defects and sheets.
            int lastIndex = this.gridViewParts.RowCount - 1;

            if (this.gridViewParts.Columns.Contains("Length"))
            {
                this.gridViewParts.CurrentCell = this.gridViewParts.Rows[lastIndex].Cells["Length"];
            }
            else
            {
                this.gridViewParts.CurrentCell = this.gridViewParts.Rows[lastIndex].Cells["Height"];
            }

            this.gridViewParts.BeginEdit(true);
        }

        private void HighlightLastDefectAndStartEditDims()
        {
            // Same as for parts: the last defect row, in "Length" if that column exists and
            // otherwise "Height", then editing with the text selected.
            int lastIndex = this.gridViewDefects.RowCount - 1;

            if (this.gridViewDefects.Columns.Contains("Length"))
            {
                this.gridViewDefects.CurrentCell = this.gridViewDefects.Rows[lastIndex].Cells["Length"];
            }
            else
            {
                this.gridViewDefects.CurrentCell = this.gridViewDefects.Rows[lastIndex].Cells["Height"];
            }

            this.gridViewDefects.BeginEdit(true);
        }

        private void HighlightLastSheetAndStartEditDims()
        {
            // Same pattern for sheets: the last row, in "Length" when present and otherwise
            // "Height".
            int lastIndex = this.gridViewSheets.RowCount - 1;

            if (this.gridViewSheets.Columns.Contains("Length"))
            {
                this.gridViewSheets.CurrentCell = this.gridViewSheets.Rows[lastIndex].Cells["Length"];
            }
            else
            {
                this.gridViewSheets.CurrentCell = this.gridViewSheets.Rows[lastIndex].Cells["Height"];
            }

            this.gridViewSheets.BeginEdit(true);
        }

        private bool SaveCurrentProjectToFile()
        {
            SaveFileDialog saveDlg = new SaveFileDialog()
            {
                Filter = Properties.Resources.Str_RenvoRoProjectFilter + "|*.renvoro",
                RestoreDirectory = true
            };

            // An unsaved project suggests its name with colons removed and spaces trimmed, e.g.
            // "Order: 12 " becomes "Order 12.renvoro". A project that was loaded or saved before
            // suggests the file name of its current path.
            if (string.IsNullOrWhiteSpace(this._projectFilepath))
            {
                if (!string.IsNullOrWhiteSpace(_currentProject.Name))
                {
                    saveDlg.FileName = _currentProject.Name.Replace(":", "").Trim() + ".renvoro";
                }
            }
            else
            {
                saveDlg.FileName = Path.GetFileName(this._projectFilepath);
            }

            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The held stream is closed before the dialog's file is opened, so that saving
                    // over the currently open file is not blocked by the form's own handle.
                    this.ReleaseFile();
                    // The new stream becomes the held _stream, so the saved file stays open and
                    // the path is updated only when the stream is available.
                    this._stream = saveDlg.OpenFile() as FileStream;

                    if (this._stream != null)
                    {
                        _currentProject.Save(this._stream);
                        this._projectFilepath = saveDlg.FileName;
                    }
                }
                catch (Exception e)
                {
                    // A failed save reports the exception message and returns false, without
                    // touching the title.
                    ShowErrorBox(Properties.Resources.Str_FailedSaveErr + "\n" + e.Message);
                    return false;
                }

                this.UpdateFormTitle();
                return true;
            }

            return false;
        }

        private bool AskForSave()
        {
            // The user is asked only when a project exists and has unsaved changes. Otherwise the
            // answer is true straight away.
            if (_currentProject != null && _currentProject.Changed)
            {
                DialogResult result = MessageBox.Show(Properties.Resources.Str_SaveChanges, Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                {
                    // Cancel returns false, so the caller stops what it was doing.
                    return false;
                }
                else if (result == DialogResult.Yes)
                {
                    // Yes returns the save outcome, so a failed or cancelled save dialog stops
                    // the caller.
                    return SaveCurrentProjectToFile();
                }
                else
                {
                    // No discards the changes and lets the caller go ahead.
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Метод, проверяющий корректность входных данных, перед расчетом
        /// </summary>
        private bool CheckInput()
        {
            // The checks run in order and only the first failure is reported. Parts are checked
            // first, then sheets, then their pairing.
            if (_currentProject.GetActivePartsCount() == 0)
            {
                ShowErrorBox(Properties.Resources.Str_MissingDetailsErr);
                return false;
            }

            if (_currentProject.GetActiveSheetsCount() == 0)
            {
                ShowErrorBox(Properties.Resources.Str_MissingBilletsErr);
                return false;
            }


            // At least one material subgroup must hold both active parts and active sheets. For
            // example, one subgroup with only parts and another with only sheets passes both
            // counts above but fails here.
            if (!_currentProject.MaterialSubgroups.Any(delegate (MaterialSubgroup materialSubgroup)
            {
                return materialSubgroup.ActiveParts.Count() > 0 && materialSubgroup.ActiveSheets.Count() > 0;
            }))
            {
                ShowErrorBox(Properties.Resources.Str_CompareMaterialOfPartsAndSheetsError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Метод, отображающий результаты расчета
        /// </summary>
        private void ShowResult()
        {
            // The progress form is disposed and cleared first, so a later calculation starts
            // without it.
            if (_progressForm != null)
            {
                _progressForm.Dispose();
                _progressForm = null;
            }

            // The layout view is emptied, and the used-materials grid is rebuilt and bound through
            // a new BindingSource over a new UsedMaterialsView of the current project.
            layoutView.SetSheetLayouts(null, null);
            prepareUsedMaterialsColumns(gridUsedMaterials);
            _usedMaterialsView = new UsedMaterialsView(_currentProject);
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = this._usedMaterialsView;
            gridUsedMaterials.DataSource = bindingSource;

            // Export and report are enabled only when the project has a result, so they switch off
            // again after a run that produced none.
            btnExportToCAD.Enabled = _currentProject.HasResult();
            btnShowReport.Enabled = _currentProject.HasResult();

            UpdateStatusLabel();
            SyncWarningLabels();
        }

        private void ReleaseFile()
        {
            // Closes and forgets the held stream. With no stream held it does nothing, so the
            // callers here invoke it before every open or save.
            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }
        }

    }
}
