/*
 * Hosts the main project-editing form: the constructor builds the UI, fills its lookup lists and
 * loads a project, using a figure-prototype project when none is supplied. Calculation progress
 * and completion come in through the INotifiable callbacks, usually off the UI thread, so each
 * callback posts its UI work back with BeginInvoke. When a calculation ends with cancellation,
 * success or failure, the form shows whatever result the project holds. Layout edits that touch
 * parts resync the warning labels. Each grid-preparation helper rebuilds a grid's columns to suit
 * the project type (figure, guillotine or linear), so it must run after _currentProject is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SelroLia.Model;
using SelroLia.Model.Geometry;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.CAD.Approximation;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.DOCs;
using SelroLia.Nesting.Graphics;
using SelroLia.Nesting.GeometricTools;
using SelroLia.Nesting.UI;
using RenvoRo.LayoutControl;
using RenvoRo.Properties;
using System.Drawing.Printing;

namespace RenvoRo
{
    public partial class ProjectForm : Form, INotifiable
    {
        /// <summary>
        /// Format for float cells: 3.14159 shows as "3.14" and 2.0 as "2", because at most two
        /// optional decimals are kept.
        /// </summary>
        private const string _tableFloatFormat = "0.##";
        /// <summary>
        /// Format for utilization-coefficient cells: always four decimals with group separators
        /// from the current culture, so 0.8 shows as "0.8000".
        /// </summary>
        private const string _tableKIMFormat = "N4";

        private readonly Color _outOfDateColour = Color.LightGray;
        private readonly Color _currentCellColor = Color.SteelBlue;
        private readonly double _defaultSize = 100;
        /// <summary>
        /// Built from the application's major version and the current culture's three-letter ISO
        /// language name in title case; for a culture whose name is "eng", the second segment
        /// becomes "Eng".
        /// </summary>
        readonly String regPath = string.Format(@"T-FLEX Nesting {0}\{1}", SelroLia.Application.Version.Major, System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(System.Globalization.CultureInfo.CurrentCulture.ThreeLetterISOLanguageName.ToString()));
        /// <summary>
        /// Formats a double with up to five optional decimals: 1.234567 becomes "1.23457" and 5.0
        /// becomes "5".
        /// </summary>
        private Func<Double, String> formString = x => string.Format("{0:0.#####}", x);

        private bool _splitSheetsUpdate = true;
        private bool _splitPartsUpdate  = true;
        private bool _splitSchemeUpdate = true;
        private bool _updateProjectParamaters = true;
        
        ProgressForm _progressForm;
        PartsListView _partsListView;
        SheetsListView _sheetsListView;
        DefectsListView _defectsListView;
        SheetLayoutsView _sheetLayoutsView;
        PartsOnLayoutView _partsOnLayoutView;
        UsedMaterialsView _usedMaterialsView;

        bool _calcInProgress;
        bool _lockSimplifyMenu = true;

        Project _currentProject;
        String _projectFilepath;
        /// <summary>
        /// Maps each project warning type to the status-strip label that shows it.
        /// </summary>
        Dictionary<Project.WarningType, ToolStripLabel> warningLabels = new Dictionary<Project.WarningType, ToolStripLabel>();

        readonly bool _hasAPI;
        readonly bool _createdByPlugin;

        FileStream _stream;

        private HashSet<int> _changedSheetsTracker;
        private HashSet<int> _changedPartsTracker;

        private Document _exportResult;
        private readonly bool _exportToFile;

        private ContextMenuStrip partContextMenuStrip;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private ToolTip projectFormToolTip;
        private ToolStripMenuItem removePartToolStripMenuItem;
        private ToolStripMenuItem simplificationToolStripMenuItem;
        private ToolStripMenuItem noToolStripMenuItem;
        private ToolStripMenuItem segmentsToolStripMenuItem;
        private ToolStripMenuItem arcsToolStripMenuItem;
        private ToolStripMenuItem rectToolStripMenuItem;
        private ToolStripMenuItem pasteDataToolStripMenuItem;
        private LayoutView layoutView;
        private Button btnCalculate;
        private SplitContainer splitScheme;
        private TabPage tabScheme;
        private SheetControl _sheetControl;
        private Button btnAddSheet;
        private Button btnImportSheetFromFile;
        private Button btnDeleteSheet;
        private Button btnDeleteDefect;
        private Button btnAddDefect;
        private GroupBox groupDefects;
        private SplitContainer splitSheets;
        private TabPage tabSheets;
        private PartControl _partControl;
        private Button btnAddPart;
        private Button btnDeletePart;
        private Button btnImportPartFromFile;
        private SplitContainer splitParts;
        private TabPage tabParts;
        private Label label2;
        private TextBox linGap;
        private Label label8;
        private TextBox linOffset;
        private Label label14;
        private TextBox linMinimalBusinessWasteSize;
        private GroupBox projectPropertiesLinear;
        private Label label3;
        private TextBox guilMinimalBusinessWasteSize;
        private TextBox guilOffset;
        private Label label10;
        private Label label11;
        private TextBox guilGap;
        private GroupBox projectPropertiesGuillotine;
        private Label figClearenceLabel;
        private GroupBox projectPropertiesFigure;
        private TabPage tabParameters;
        private TabControl TabControl;
        private ToolStripContainer toolStripContainer2;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripMenuItem toSelroLiaMainMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem saveAsMenuItem;
        private ToolStripMenuItem saveMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem openMenuItem;
        private ToolStripMenuItem newFigureTypeItem;
        private ToolStripMenuItem newGuillotineTypeItem;
        private ToolStripMenuItem newLinearTypeItem;
        private ToolStripMenuItem newMenuItem;
        private ToolStripMenuItem projectToolStripMenuItem;
        private MenuStrip mainMenuStrip;
        private ToolStripContentPanel ContentPanel;
        private ToolStripPanel LeftToolStripPanel;
        private ToolStripPanel RightToolStripPanel;
        private ToolStripPanel TopToolStripPanel;
        private ToolStripPanel BottomToolStripPanel;
        private TextBox txtProjectName;
        private Label label19;
        private SplitContainer sheetsDefectsSplit;
        private GroupBox figOptimizationGroupBox;
        private Button btnExportToCAD;
        private ToolStripMenuItem resultsToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ContextMenuStrip sheetContextMenuStrip;
        private ToolStripMenuItem sheetPropertiesToolStripMenuItem;
        private ToolStripMenuItem updatePartToolStripMenuItem;
        private StatusStrip mainStatusStrip;
        private ToolStripStatusLabel AppStatusLabel;
        private FastDataGridView gridViewParts;
        private FastDataGridView gridViewDefects;
        private FastDataGridView gridViewSheets;
        private FastDataGridView gridViewLayouts;
        private FastDataGridView gridPartsOnLayouts;
        private SplitContainer splcTables;
        private ToolStripSeparator fromProductStructureSeparator;
        private ToolStripMenuItem fromProductStructureMenuItem;
        private TextBox guilLayerNameSetting;
        private TextBox figPartsLayerNameText;
        private Label figPartsLayerNameLabel;
        private Label label5;
        private NumericUpDown figClearenceValue;
        private ComboBox cmbProjectUnit;
        private Label label4;
        private GroupBox grpSheets;
        private GroupBox grpParts;
        private GroupBox grpMaterials;
        private DataGridView gridUsedMaterials;
        private Button btnShowReport;
        private ToolStripMenuItem reportsMainMenuItem;
        private SplitContainer splcSubtables;
        private NumericUpDown linVisibleWidth;
        private Label lblLinearContoutWidth;
        private CheckBox chkGuilIgnoreDefects;
        private ToolStripMenuItem updateSheetToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label figCollarWidthLabel;
        private NumericUpDown figCollarWidthValue;
        private Label figRestMinAreaLabel;
        private NumericUpDown figRestMinAreaValue;
        private ToolStripMenuItem fromDOCsProjectMenuItem;
        private ToolStripMenuItem toDOCsProjectMenuItem;
        private CheckBox figAllowPartInPart;
        private ToolStripMenuItem pasteSheetsToolStripMenuItem;
        private Label figSheetsLayerNameLabel;
        private TextBox figSheetsLayerNameText;
        private ToolStripMenuItem clearResultMainMenuItem;
        private Label figStartingCornerLabel;
        private ComboBox figStartingCorner;
        private ComboBox figDirectionCB;
        private Label figDirectionLabel;
        private CheckBox figCalculateRests;
        private ContextMenuStrip dftContextMenuStrip;
        private ToolStripMenuItem pasteDftsToolStripMenuItem;
        private TextBox guilAuxLinesLayerSetting;
        private Label label9;
        private TextBox figAuxLinesLayerNameText;
        private Label figAuxLinesLayerNameLabel;
        private TextBox guilAuxTextsLayerSetting;
        private Label label13;
        private TextBox figAuxTextsLayerNameText;
        private Label figAuxTextsLayerNameLabel;
        private TableLayoutPanel projectFigureGeomPropsTable;
        private TableLayoutPanel projectFigureExtraProps;
        private FlowLayoutPanel projectFigurePropsPanel;
        private TableLayoutPanel projectFigureLayerProps;
        private CheckBox figEnableMinimizeCutLength;
        private TableLayoutPanel figAlgorithmSelectionTable;
        private Label figAlgorithmSelectionLabel;
        private ComboBox figLibSelectionCB;
        private FlowLayoutPanel figOptimizationPanel;
        private TableLayoutPanel figAnyShapeOptimizationSettingsTable;
        private NumericUpDown figAnyShapeOptimizationUpDown;
        private TrackBar figAnyShapeOptimizationTrackBar;
        private Label figAnyShapeOptimizationRightSideLabel;
        private Label figAnyShapeOptimizationLeftSideLabel;
        private Label figAnyShapeOptimizationLabel;
        private TableLayoutPanel figNestlibOptimizationSettingsTable;
        private CheckBox figEnableNextGenAlgorithm;
        private NumericUpDown figNextGenTimeLimitValue;
        private CheckBox figNextGenTimeLimitCheckBox;
        private TableLayoutPanel figOptimizationCommonSettingsTable;
        private ComboBox figResolution;
        private Label figResolutionLabel;
        private NumericUpDown figFlexure;
        private Label figFlexureLabel;
        private NumericUpDown figGlobalAngleStep;
        private Label figGlobalAngleStepLabel;
        private CheckBox figEnableExactNesting;

        /// <summary>
        /// Chains to the full constructor with no project and exportToFile set to true, so a new
        /// figure-prototype project is created.
        /// </summary>
        public ProjectForm(bool hasAPI, bool createdByPlugin)
            : this(hasAPI, null, true, createdByPlugin) {}

        public ProjectForm(bool hasAPI, Project project, bool exportToFile, bool createdByPlugin)
        {
            // InitializeComponent must run first, because every step below uses controls that it
            // creates.
            InitializeComponent();
            // Registers this form as an INotifiable subscriber of the layout view, which is how
            // NotifyLayoutChanged gets called.
            layoutView.AddSubscriber(this);

            // Both preview controls get a margin of 5 percent of their size.
            _partControl.RelativeMargin = 0.05;
            _sheetControl.RelativeMargin = 0.05;

            _hasAPI = hasAPI;
            _exportToFile = exportToFile;
            _createdByPlugin = createdByPlugin;

            // The arc-approximation function is installed only when the API is available;
            // otherwise ProfileSimplifier keeps whatever function it already has.
            if (_hasAPI)
            {
                ProfileSimplifier.SetApproximateArcFunc(CADArcsApproximation.GedCADArcsApproximation());
            }

            // Fills the unit combo with every available unit. It shows each unit's LocalizedName
            // and uses its Notation as the value.
            foreach (Units unit in Units.AvailableUnits)
            {
                cmbProjectUnit.Items.Add(unit);
            }

            cmbProjectUnit.DisplayMember = "LocalizedName";
            cmbProjectUnit.ValueMember = "Notation";

            // The order of adding fixes each corner's index in the combo: left-top 0, right-top 1,
            // left-bottom 2, right-bottom 3.
            figStartingCorner.Items.Add(Resources.Str_LeftTop);
            figStartingCorner.Items.Add(Resources.Str_RightTop);
            figStartingCorner.Items.Add(Resources.Str_LeftBottom);
            figStartingCorner.Items.Add(Resources.Str_RightBottom);

            // The direction combo gets X at index 0 and Y at index 1.
            figDirectionCB.Items.Add(Resources.Str_DirectionX);
            figDirectionCB.Items.Add(Resources.Str_DirectionY);
            // The product-structure import entry and its separator are made visible whatever the
            // constructor arguments are.
            fromProductStructureMenuItem.Visible = true;
            fromProductStructureSeparator.Visible = true;

            // When the document gateway is disabled, both of its import and export menu items are
            // hidden and disabled, so they can't be reached through the menu.
            if(!DOCsGateway.DOCsEnable)
            {
                fromDOCsProjectMenuItem.Visible = false;
                fromDOCsProjectMenuItem.Enabled = false;
                toDOCsProjectMenuItem.Visible = false;
                toDOCsProjectMenuItem.Enabled = false;
            }

            // A null project is replaced by a new project based on the figure prototype, so
            // LoadProject always receives a project.
            if (project == null)
            {
                project = Project.CreatePrototypeBased(new ProjectPrototypesList().GetFigurePrototypeProject());
            }

            LoadProject(project, false);

            // The part-moved handler is attached last, after the project has loaded and the form
            // state is set up.
            layoutView.OnPartMovedEvent += UpdateKIMAfterPartMoved;
        }

        #region BackgroundWorker adapter

        /// <summary>
        /// Called with progress from the calculation. The percent update is posted to the progress
        /// form's own thread instead of being applied directly, because a control must be changed
        /// on the thread that owns it.
        /// </summary>
        public void NotifyProgress(Object sender, WorkerProgressEventArg e)
        {
            Action progressReturn = delegate
            {
                _progressForm.SetProgressValue(e.Percent);
            };
            _progressForm.BeginInvoke(progressReturn);
        }

        /// <summary>
        /// Routes the end of a calculation by its reason. The progress form is set to the matching
        /// state, and for cancelled, successful and failed runs the result display is also posted
        /// to this form's thread. An Error reason only sets the error state and shows no result.
        /// Because BeginInvoke does not wait, both posted actions run later on their UI threads, in
        /// the order they were queued for each control.
        /// </summary>
        public void NotifyCompleted(Object sender, WorkerStoppedEventArg e)
        {
            // The flag is cleared right away on the calling thread, before any of the posted UI
            // actions run.
            _calcInProgress = false;

            Action cancelledReturn = delegate
            {
                _progressForm.SetCancelledState();
            };

            Action finishedReturn = delegate
            {
                _progressForm.SetCompletedState();
            };

            Action errorReturn = delegate
            {
                _progressForm.SetErrorState();
            };

            Action failedReturn = delegate
            {
                _progressForm.SetFailedState();
            };

            Action successReturn = delegate
            {
                OnSuccessCalculation();
            };

            switch(e.Reason)
            {
                case WorkerStoppedEventArg.ResultType.Cancelled:
                    {
                        // Cancellation still calls OnSuccessCalculation, so whatever result exists
                        // is shown, or the no-result message appears.
                        _progressForm.BeginInvoke(cancelledReturn);
                        this.BeginInvoke(successReturn);
                        break;
                    }
                case WorkerStoppedEventArg.ResultType.Success:
                    {
                        _progressForm.BeginInvoke(finishedReturn);
                        this.BeginInvoke(successReturn);
                        break;
                    }
                case WorkerStoppedEventArg.ResultType.Failed:
                    {
                        // A failed run also goes through OnSuccessCalculation, so the same check
                        // for an existing result applies.
                        _progressForm.BeginInvoke(failedReturn);
                        this.BeginInvoke(successReturn);
                        break;
                    }
                case WorkerStoppedEventArg.ResultType.Error:
                    {
                        // On Error, nothing tries to show a result and the project view stays
                        // unchanged.
                        _progressForm.BeginInvoke(errorReturn);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only changes of type Parts cause a resync of the warning labels. Other change types are
        /// ignored, and each Parts entry in the list triggers its own resync, so a duplicate entry
        /// resyncs twice.
        /// </summary>
        public void NotifyLayoutChanged(Object sender, LayoutChangedEventArg e)
        {
            foreach (LayoutChangedEventArg.ChangeType change in e.Changes)
            {
                if (change == LayoutChangedEventArg.ChangeType.Parts)
                {
                    SyncWarningLabels();
                }
            }
        }

        /// <summary>
        /// Runs on the form's thread through BeginInvoke. It shows the result when the project has
        /// one and otherwise reports that no result was produced, so cancelled or failed runs with
        /// nothing computed end in the message box.
        /// </summary>
        private void OnSuccessCalculation()
        {
            if (_currentProject.HasResult())
            {
                ShowResult();
            }
            else
            {
                ShowErrorBox(Resources.Str_NoResultMessage);
            }
        }

        #endregion

        #region DataGrid Preparation

        /// <summary>
        /// Rebuilds the sheet grid from scratch. Figure and guillotine projects get separate Height
        /// and Width columns, while other types get a single Length column, so linear projects have
        /// one column fewer. Both the Height and Length columns use the length caption string.
        /// </summary>
        private void prepareSheetsColumns(DataGridView grid)
        {
            // Any pending cell edit is cancelled before the columns are cleared, so an edit can't
            // be committed into a column that is about to be removed.
            grid.CancelEdit();
            // Automatic column generation is turned off so that only the columns added below
            // appear, even when the grid is bound to data.
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            // Unlike the other preparation helpers, this one also clears the existing rows.
            grid.Rows.Clear();

            // Row headers use NumberedHeaderCell, and the header width adjusts to fit all headers,
            // so wider numbers still fit.
            grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grid.RowHeadersDefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);

            grid.AddTextBoxColumn("Name", Resources.Str_Name, 80, Resources.Str_Name);
            grid.AddTextBoxColumn("Notation", Resources.Str_PartNotation, 60, Resources.Str_PartNotation);
            grid.AddTextBoxColumn("Material", Resources.Str_Material, 50, Resources.Str_Material);

            if (_currentProject.IsFigureType() || _currentProject.IsGuillotineType())
            {
                grid.AddTextBoxColumn("Height", Resources.Str_Length, 40, Resources.Str_Length, DataGridViewContentAlignment.MiddleRight);
                grid.AddTextBoxColumn("Width", Resources.Str_Width, 40, Resources.Str_Width, DataGridViewContentAlignment.MiddleRight);
            }
            else
            {
                grid.AddTextBoxColumn("Length", Resources.Str_Length, 40, Resources.Str_Length, DataGridViewContentAlignment.MiddleRight);
            }
            
            grid.AddTextBoxColumn("Count", Resources.Str_Count, 30, Resources.Str_Count, DataGridViewContentAlignment.MiddleRight);
            // The last column is a check box that marks a sheet as excluded from the calculation.
            grid.AddCheckBoxColumn("Exclude", Resources.Str_Exclude, 30, Resources.Str_ExcludedFromCalc);

            // Fill mode stretches the columns across the grid's full width, so the widths given
            // above are not fixed pixel sizes in the final layout.
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Rebuilds the used-materials summary grid. Figure projects get Name, UsedParts,
        /// UsedSheets and KIM. Linear and guillotine projects also get UsedPartsToStock before KIM
        /// and EffectiveKIM after it, six columns in all. Existing rows are not cleared here.
        /// </summary>
        private void prepareUsedMaterialsColumns(DataGridView grid)
        {
            grid.CancelEdit();
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();

            grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grid.RowHeadersDefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);

            grid.AddTextBoxColumn("Name", Resources.Str_Name, 167, Resources.Str_Name);
            grid.AddTextBoxColumn("UsedParts", Resources.Str_PartsUsed, 132, Resources.Str_PartsUsed, DataGridViewContentAlignment.MiddleRight);
            grid.AddTextBoxColumn("UsedSheets", Resources.Str_SheetsUsed, 132, Resources.Str_SheetsUsed, DataGridViewContentAlignment.MiddleRight);

            if (_currentProject.IsLinearType() || _currentProject.IsGuillotineType())
            {
                grid.AddTextBoxColumn("UsedPartsToStock", Resources.Str_UsedPartsToStock, 132, Resources.Str_UsedPartsToStock, DataGridViewContentAlignment.MiddleRight);
            }
            // The KIM column uses the four-decimal format. The format is set on the column that
            // AddTextBoxColumn returns, so it holds for every cell in that column.
            grid.AddTextBoxColumn("KIM", Resources.Str_KIM, 86, Resources.Str_CoefficientUtilizationMaterial, DataGridViewContentAlignment.MiddleRight).DefaultCellStyle.Format = _tableKIMFormat;
            // The effective coefficient column is added only for linear and guillotine projects,
            // matching the condition on the stock column above.
            if (_currentProject.IsLinearType() || _currentProject.IsGuillotineType())
            {
                grid.AddTextBoxColumn("EffectiveKIM", Resources.Str_EffectiveKIM, 86, Resources.Str_EffectiveCoefficientUtilizationMaterial, DataGridViewContentAlignment.MiddleRight).DefaultCellStyle.Format = _tableKIMFormat;
            }

            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Rebuilds the sheet-layouts grid with the same five columns for every project type: Name,
        /// Notation, Material, the ordinal sheet number and KIM, in the four-decimal format. Like
        /// the used-materials helper, it cancels any edit and clears the columns but leaves the
        /// rows.
        /// </summary>
        private void prepareSheetLayoutColumns(DataGridView grid)
        {
            grid.CancelEdit();
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();

            grid.RowTemplate.DefaultHeaderCellType = typeof(NumberedHeaderCell);
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            grid.RowHeadersDefaultCellStyle.Padding = new System.Windows.Forms.Padding(2);

            grid.AddTextBoxColumn("Name", Resources.Str_Name, 167, Resources.Str_Name);
            grid.AddTextBoxColumn("Notation", Resources.Str_PartNotation, 132, Resources.Str_PartNotation);
            grid.AddTextBoxColumn("Material", Resources.Str_Material, 132, Resources.Str_Material);
            grid.AddTextBoxColumn("SheetNumber", Resources.Str_Number, 65, Resources.Str_OrdinalNumberBillet, DataGridViewContentAlignment.MiddleRight);
            grid.AddTextBoxColumn("KIM", Resources.Str_KIM, 86, Resources.Str_CoefficientUtilizationMaterial, DataGridViewContentAlignment.MiddleRight).DefaultCellStyle.Format = _tableKIMFormat;

            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        #endregion prepareColumns
    }
}
