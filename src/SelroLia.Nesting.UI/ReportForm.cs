/*
 * Shows a project's nesting report in tabbed grids and exports it as text, XML or an Excel
 * workbook. The constructor reads the project type flags, builds one Report, and ShowReport fills
 * every grid. Each Show method first rebuilds that grid's columns through a prepare method and
 * ResetGrid, then binds a view object over one report list through a BindingSource. Text and XML
 * export are written by the Report itself. Excel export builds a materials table from the report
 * and turns each grid's current contents into a table with GetDataTable. The close button is the
 * form's CancelButton and returns DialogResult.Abort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.UI
{
    public partial class ReportForm : Form
    {
        #region constants
        /// <summary>
        /// Standard numeric format with four decimals, applied to the usage column of the
        /// used-sheets grid. For example, 0.87654321 displays as 0.8765. It only affects numeric
        /// values, and Excel export copies raw cell values, so it does not carry into exported
        /// tables.
        /// </summary>
        private const string _tableKIMFormat = "N4";
        #endregion

        #region fields
        /// <summary>
        /// Each view field holds the object bound into one grid and is replaced whenever the
        /// matching Show method runs.
        /// </summary>
        private PartsStatisticsView _partsStatisticsView;
        private SheetsStatisticsView _sheetsStatisticsView;
        /// <summary>
        /// The type flags are read once in the constructor. They decide which rest list ShowReport
        /// binds and which optional columns the prepare methods add.
        /// </summary>
        private readonly bool _isGuillotine;
        private readonly bool _isFigure;
        private readonly bool _isLinear;
        /// <summary>
        /// Used only to propose a default file name in the export dialog.
        /// </summary>
        private readonly string _projectName;
        /// <summary>
        /// Built once from the project; the grids, the text and XML export, and the Excel materials
        /// table all come from this instance.
        /// </summary>
        private readonly Report _report;
        private NestedPartsInstancesView _nestedPartsView;
        private UsedSheetsInstancesView _usedSheetsView;
        /// <summary>
        /// Shared by the three ShowRestStatistics overloads; only the overload ShowReport selects
        /// assigns it.
        /// </summary>
        private RestStatisticsView _restStatisticsView;
        #endregion

        public ReportForm(Project project)
        {
            // Checked before InitializeComponent, so a null project fails before any control is
            // created.
            if (project == null)
                throw new ArgumentNullException("project", @"Null project.");

            // Must run before ShowReport, because every Show method binds into grids created here.
            InitializeComponent();

            _projectName = project.Name;
            _isGuillotine = project.IsGuillotineType();
            _isFigure = project.IsFigureType();
            _isLinear = project.IsLinearType();

            // All data shown and exported is derived at this point; the report is not rebuilt
            // afterwards.
            _report = new Report(project);

            ShowReport(_report);
        }

        private void ShowReport(Report report)
        {
            // A null report leaves the designer's empty grids as they are.
            if (report == null)
                return;

            ShowPartsStatistics(report.PartStatistics, gridPartsReport);
            ShowSheetsStatistics(report.SheetsStatistics, gridSheetsReport);
            ShowNestedPartsIntances(report.NestedPartInstances, gridNestedPartsInstances);
            ShowUsedSheetsInstances(report.UsedSheetsInstances, gridUsedSheetsInstances);

            // Guillotine is tested before figure, and a project that is neither shows the linear
            // rests. Each branch passes a list of a different element type, which picks the
            // matching overload at compile time.
            if (_isGuillotine)
                ShowRestStatistics(report.GuillotineBusinessRests, gridRests);
            else if (_isFigure)
                ShowRestStatistics(report.FigureBusinessRests, gridRests);
            else
                ShowRestStatistics(report.LinearBusinessRests, gridRests);
        }

        private void ShowRestStatistics(List<Report.LinearBusinessRest> businessRests, DataGridView grid)
        {
            // Columns are built before binding. With AutoGenerateColumns off, only these prepared
            // columns appear, and each one takes its value from the property named in
            // DataPropertyName.
            prepareRestStatisticsColumns(grid);

            _restStatisticsView = new RestStatisticsView(businessRests);

            var bindingSource = new BindingSource { DataSource = _restStatisticsView };
            grid.DataSource = bindingSource;
        }

        /// <summary>
        /// Same prepare-then-bind order as the other Show methods, for the list of used sheet
        /// instances.
        /// </summary>
        private void ShowUsedSheetsInstances(List<Report.UsedSheetInstance> usedSheetsInstances, DataGridView grid)
        {
            prepareUsedSheetsInstancesColumns(grid);

            _usedSheetsView = new UsedSheetsInstancesView(usedSheetsInstances);

            var bindingSource = new BindingSource { DataSource = _usedSheetsView };
            grid.DataSource = bindingSource;
        }

        /// <summary>
        /// Identical to the linear overload except for the list type handed to RestStatisticsView.
        /// </summary>
        private void ShowRestStatistics(List<Report.GuillotineBusinessRest> businessRests, DataGridView grid)
        {
            prepareRestStatisticsColumns(grid);

            _restStatisticsView = new RestStatisticsView(businessRests);

            var bindingSource = new BindingSource { DataSource = _restStatisticsView };
            grid.DataSource = bindingSource;
        }

        /// <summary>
        /// Identical to the linear overload except for the list type handed to RestStatisticsView.
        /// </summary>
        private void ShowRestStatistics(List<Report.FigureBusinessRest> businessRests, DataGridView grid)
        {
            prepareRestStatisticsColumns(grid);

            _restStatisticsView = new RestStatisticsView(businessRests);

            var bindingSource = new BindingSource { DataSource = _restStatisticsView };
            grid.DataSource = bindingSource;
        }

        private void ShowNestedPartsIntances(List<Report.NestedPartInstance> nestedPartInstances, DataGridView grid)
        {
            // Columns are prepared on the gridNestedPartsInstances field, while binding goes to
            // the grid parameter. ShowReport passes that same field, so both steps act on one
            // grid.
            prepareNestedPartsInstancesColumns(gridNestedPartsInstances);

            _nestedPartsView = new NestedPartsInstancesView(nestedPartInstances);

            var bindingSource = new BindingSource { DataSource = _nestedPartsView };
            grid.DataSource = bindingSource;
        }

        private void ShowSheetsStatistics(List<Report.SheetStats> sheetsStatistics, DataGridView grid)
        {
            prepareSheetsStatisticsColumn(grid);
            // The view wraps the sheet statistics list that the BindingSource exposes to the grid.
            _sheetsStatisticsView = new SheetsStatisticsView(sheetsStatistics);

            var bindingSource = new BindingSource { DataSource = _sheetsStatisticsView };
            grid.DataSource = bindingSource;

            // The Material column exists whenever the prepare step ran on a non-null grid. Sorting
            // a bound grid goes through the BindingSource to the bound view, so rows start in
            // ascending material order.
            if (grid.Columns.Contains("Material"))
                grid.Sort(grid.Columns["Material"], System.ComponentModel.ListSortDirection.Ascending);
        }

        private void ShowPartsStatistics(List<Report.PartStats> partsStatistics, DataGridView grid)
        {
            // Columns depend on _isGuillotine, so this must run after the constructor has set the
            // flags.
            preparePartsStatisticsColumns(grid);
            _partsStatisticsView = new PartsStatisticsView(partsStatistics);

            var bindingSource = new BindingSource { DataSource = _partsStatisticsView };
            grid.DataSource = bindingSource;
        }

        private void prepareRestStatisticsColumns(DataGridView grid)
        {
            if (grid == null)
                return;

            // Clears any previous binding and columns, so calling this again does not duplicate
            // columns.
            ResetGrid(grid);

            // Every project type gets SheetName. A guillotine project ends with three columns:
            // SheetName, Dimensions and Count. A figure project ends with two: SheetName and Area.
            // A project with no type flag set keeps only SheetName.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "SheetName", DataPropertyName = "SheetName", HeaderText = Properties.Resources.Str_Name, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Name });

            // Linear is tested first here, unlike ShowReport; both linear and guillotine add the
            // same column names and differ only in the Dimensions header text.
            if (_isLinear)
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Dimensions", DataPropertyName = "Dimensions", HeaderText = Properties.Resources.Str_LinearDimension, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_LinearDimension });
                grid.Columns["Dimensions"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Count", DataPropertyName = "Count", HeaderText = Properties.Resources.Str_Count, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Count });
                grid.Columns["Count"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
            else if (_isGuillotine)
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Dimensions", DataPropertyName = "Dimensions", HeaderText = Properties.Resources.Str_Dimensions, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Dimensions });
                grid.Columns["Dimensions"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Count", DataPropertyName = "Count", HeaderText = Properties.Resources.Str_Count, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Count });
                grid.Columns["Count"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
            else if (_isFigure)
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Area", DataPropertyName = "Area", HeaderText = Properties.Resources.Str_Area, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Area });
                grid.Columns["Area"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            // Fill mode splits the grid width in proportion to FillWeight. With equal weights of
            // 100, three columns each get one third.
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        private void prepareNestedPartsInstancesColumns(DataGridView grid)
        {
            if (grid == null)
                return;

            // No makeNumbers here, so this grid keeps the designer's fixed row header width.
            ResetGrid(grid);

            // Name, Notation, Material, Dimensions and Position always appear, in that order.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", DataPropertyName = "Name", HeaderText = Properties.Resources.Str_Name, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Name });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Notation", DataPropertyName = "Notation", HeaderText = Properties.Resources.Str_PartNotation, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_PartNotation });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Material", DataPropertyName = "Material", HeaderText = Properties.Resources.Str_Material, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Material });

            // Both branches add a column named Dimensions, so the alignment lookup after them
            // always finds it; only the header and tooltip text change.
            if (_isLinear)
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Dimensions", DataPropertyName = "Dimensions", HeaderText = Properties.Resources.Str_LinearDimension, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_LinearDimension });
            else
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Dimensions", DataPropertyName = "Dimensions", HeaderText = Properties.Resources.Str_Dimensions, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Dimensions });

            // The tooltip uses a separate tip resource, unlike the other columns, which repeat
            // their header text.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Position", DataPropertyName = "Position", HeaderText = Properties.Resources.Str_Position, FillWeight = 100.00f, ToolTipText = Properties.Resources.Str_PositionTip });
            grid.Columns["Dimensions"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        private void prepareUsedSheetsInstancesColumns(DataGridView grid)
        {
            if (grid == null)
                return;

            ResetGrid(grid);

            // Weights add up to 100+100+100+40+40 = 380. InstanceIndex and Usage therefore each
            // take 40/380, about 10.5% of the width.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", DataPropertyName = "Name", HeaderText = Properties.Resources.Str_Name, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Name });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Notation", DataPropertyName = "Notation", HeaderText = Properties.Resources.Str_SheetNotation, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_SheetNotation });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Material", DataPropertyName = "Material", HeaderText = Properties.Resources.Str_Material, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Material });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "InstanceIndex", DataPropertyName = "InstanceIndex", HeaderText = Properties.Resources.Str_SheetInstanceIndex, FillWeight = 40.0f, ToolTipText = Properties.Resources.Str_SheetInstanceIndex });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Usage", DataPropertyName = "Usage", HeaderText = Properties.Resources.Str_KIM, FillWeight = 40.0f, ToolTipText = Properties.Resources.Str_KIM });

            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns["Usage"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Display format applies only to this grid's Usage column.
            grid.Columns["Usage"].DefaultCellStyle.Format = _tableKIMFormat;
            grid.Columns["InstanceIndex"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        private void prepareSheetsStatisticsColumn(DataGridView grid)
        {
            if (grid == null)
                return;

            // makeNumbers switches new rows to the NumberedHeaderCell header type and sizes the
            // row headers to their content.
            ResetGrid(grid, makeNumbers: true);

            // Weights add up to 100+130+80+80+80+80 = 550. Notation gets 130/550, about 23.6% of
            // the width, and each count column about 14.5%.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", DataPropertyName = "Name", HeaderText = Properties.Resources.Str_Name, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Name });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Notation", DataPropertyName = "Notation", HeaderText = Properties.Resources.Str_SheetNotation, FillWeight = 130.0f, ToolTipText = Properties.Resources.Str_SheetNotation });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "TotalCount", DataPropertyName = "TotalCount", HeaderText = Properties.Resources.Str_Count, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_SheetsCountTip });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Material", DataPropertyName = "Material", HeaderText = Properties.Resources.Str_Material, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_Material });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "UsedCount", DataPropertyName = "UsedCount", HeaderText = Properties.Resources.Str_Used, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_UsedSheetsCountTip });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "LeftCount", DataPropertyName = "LeftCount", HeaderText = Properties.Resources.Str_LeftSheetsCount, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_LeftSheetsCountTip });

            grid.Columns["TotalCount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["UsedCount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["LeftCount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        private void preparePartsStatisticsColumns(DataGridView grid)
        {
            if (grid == null)
                return;

            // Also uses the NumberedHeaderCell row headers, like the sheets grid.
            ResetGrid(grid, makeNumbers: true);

            // Six columns, or seven for guillotine projects. In that case PlacedCountToStock is
            // inserted between PlacedCount and LeftCount, and export keeps that order.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", DataPropertyName = "Name", HeaderText = Properties.Resources.Str_Name, FillWeight = 100.0f, ToolTipText = Properties.Resources.Str_Name });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Notation", DataPropertyName = "Notation", HeaderText = Properties.Resources.Str_PartNotation, FillWeight = 130.0f, ToolTipText = Properties.Resources.Str_PartNotation });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "TotalCount", DataPropertyName = "TotalCount", HeaderText = Properties.Resources.Str_Count, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_PartsTotalCountTip });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Material", DataPropertyName = "Material", HeaderText = Properties.Resources.Str_Material, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_Material });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "PlacedCount", DataPropertyName = "PlacedCount", HeaderText = Properties.Resources.Str_PlacedPartsCount, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_PlacedPartsCountTip });

            // Only guillotine projects get this column, so its alignment is set inside the branch;
            // a lookup outside it would find no such column in other project types.
            if (_isGuillotine)
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "PlacedCountToStock", DataPropertyName = "PlacedCountToStock", HeaderText = Properties.Resources.Str_PlacedToStock, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_PlacedToStockTip });
                grid.Columns["PlacedCountToStock"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "LeftCount", DataPropertyName = "LeftCount", HeaderText = Properties.Resources.Str_LeftPartsCount, FillWeight = 80.0f, ToolTipText = Properties.Resources.Str_LeftPartsCountTip });

            grid.Columns["TotalCount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["PlacedCount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            grid.Columns["LeftCount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Shared by every prepare method. The default makeNumbers value leaves row header settings
        /// untouched.
        /// </summary>
        private static void ResetGrid(DataGridView grid, bool makeNumbers = false)
        {
            if (grid == null)
                return;

            // The data source is removed first, because a bound grid does not allow its rows to be
            // cleared directly.
            grid.DataSource = null;
            // With auto generation off, binding does not add a column for every view property.
            // Only columns added by the prepare methods are shown and exported.
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            grid.Rows.Clear();

            if (makeNumbers)
            {
                // RowTemplate affects rows created after this point, which is why it is set before
                // the grid is bound.
                grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
                grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
                grid.RowHeadersDefaultCellStyle.Padding = new Padding(2);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // The filter lists three entries: text, XML and Excel. The proposed name is the
            // project name with colons removed and then trimmed. For example, " Job: A " becomes
            // "Job A".
            var saveFileDialog = new SaveFileDialog
            {
                Filter = string.Format("{0}|*.txt|{1}|*.xml|{2}|*.xlsx", Properties.Resources.Str_PlainText, Properties.Resources.Str_XMLDocument, Properties.Resources.Str_ExcelBook),
                RestoreDirectory = true,
                FileName = _projectName.Replace(":", string.Empty).Trim()
            };
            // A cancelled dialog writes nothing.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            // FilterIndex is one-based and follows the filter order: 1 is text, 2 is XML, 3 is
            // Excel.
            if (saveFileDialog.FilterIndex == 1)
            {
                // The six localized section titles are handed to the report to label the text
                // output. They are the same resource strings used as Excel table names.
                var sections = new List<string> { Properties.Resources.Str_Materials, Properties.Resources.Str_PartDefinitions, Properties.Resources.Str_SheetDefinitions, Properties.Resources.Str_PartsInstances, Properties.Resources.Str_SheetsInstances, Properties.Resources.Str_BusinessRests };
                var success = _report.SaveToTxtFile(saveFileDialog.FileName, sections);

                if (!success)
                {
                    ShowErrorBox(Properties.Resources.Str_OutputError);
                }
            }
            else if (saveFileDialog.FilterIndex == 2)
            {
                // XML output comes entirely from the report. A false return is only reported to
                // the user; nothing is retried.
                var success = _report.SaveToXmlFile(saveFileDialog.FileName);
                if (!success)
                    ShowErrorBox(Properties.Resources.Str_OutputError);
            }
            else if (saveFileDialog.FilterIndex == 3)
            {
                // Excel output is built in this form, mostly from the grids rather than from the
                // report.
                SaveToXslx(saveFileDialog.FileName);
            }
        }

        private void SaveToXslx(string filepath)
        {
            var tables = new List<DataTable>(7);

            // Materials come straight from the report's MaterialStatistics, since no grid shows
            // them. Columns are added in the order the row indexes below rely on.
            var materialsTable = new DataTable(Properties.Resources.Str_Materials);
            materialsTable.Columns.Add(Properties.Resources.Str_Name);
            materialsTable.Columns.Add(Properties.Resources.Str_PartsUsed);
            materialsTable.Columns.Add(Properties.Resources.Str_UsedPartsToStock);
            materialsTable.Columns.Add(Properties.Resources.Str_SheetsUsed);
            materialsTable.Columns.Add(Properties.Resources.Str_KIM);
            materialsTable.Columns.Add(Properties.Resources.Str_EffectiveKIM);

            foreach (var materialUsage in _report.MaterialStatistics)
            {
                var materialRow = materialsTable.NewRow();
                // Index 0 to 5 must match the column Add order above. Inserting a column there
                // would shift every later value.
                materialRow[0] = materialUsage.materialName;
                materialRow[1] = materialUsage.usedParts;
                materialRow[2] = materialUsage.usedPartsToStock;
                materialRow[3] = materialUsage.usedSheets;
                materialRow[4] = materialUsage.usage;
                materialRow[5] = materialUsage.effectiveUsage;

                materialsTable.Rows.Add(materialRow);
            }
            tables.Add(materialsTable);

            // The remaining tables are copied from the grids in tab order. Each gets its name from
            // resources afterwards, because GetDataTable creates an unnamed table.
            var partsStatistics = GetDataTable(gridPartsReport);
            partsStatistics.TableName = Properties.Resources.Str_PartDefinitions;
            tables.Add(partsStatistics);

            var sheetsStatistics = GetDataTable(gridSheetsReport);
            sheetsStatistics.TableName = Properties.Resources.Str_SheetDefinitions;
            tables.Add(sheetsStatistics);

            var partsInstances = GetDataTable(gridNestedPartsInstances);
            partsInstances.TableName = Properties.Resources.Str_PartsInstances;
            tables.Add(partsInstances);

            var sheetsInstances = GetDataTable(gridUsedSheetsInstances);
            sheetsInstances.TableName = Properties.Resources.Str_SheetsInstances;
            tables.Add(sheetsInstances);

            // The rests grid is filled for every project type.
            var businessRests = GetDataTable(gridRests);
            businessRests.TableName = Properties.Resources.Str_BusinessRests;
            tables.Add(businessRests);

            // Any false result from the writer produces the same generic output error as the other
            // formats.
            var success = DataTableToExcel.SaveDataTableToFile(tables, filepath);
            if (!success)
                ShowErrorBox(Properties.Resources.Str_OutputError);
        }

        private void ShowErrorBox(string text)
        {
            // Passing this form as owner keeps the message box modal over the report window.
            MessageBox.Show(
                this,
                text,
                Properties.Resources.Str_SelroLiaNesting,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Copies what the grid holds, not the report lists. Rows come in the grid's current
        /// display order, including the Material sort, and columns in their Columns order.
        /// </summary>
        private static DataTable GetDataTable(DataGridView grid)
        {
            // A null grid yields null rather than an empty table.
            if (grid == null)
                return null;

            var dataTable = new DataTable();

            // Header texts become the column names, so they must be distinct within one grid;
            // DataTable rejects a duplicate column name.
            foreach (DataGridViewColumn gridColumn in grid.Columns)
                dataTable.Columns.Add(gridColumn.HeaderText);

            foreach (DataGridViewRow gridRow in grid.Rows)
            {
                var dataRow = dataTable.NewRow();
                // Cells are placed by ColumnIndex, which lines up with the columns added above.
                // Value is the raw bound value, so display formats such as N4 are not applied.
                foreach (DataGridViewCell gridCell in gridRow.Cells)
                    dataRow[gridCell.ColumnIndex] = gridCell.Value;

                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }

    }
}
