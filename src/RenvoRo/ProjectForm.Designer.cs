namespace RenvoRo
{
    partial class ProjectForm
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        System.ComponentModel.IContainer components;

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - измените
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
            this.mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.AppStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.tabParameters = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.projectPropertiesLinear = new System.Windows.Forms.GroupBox();
            this.lblLinearContoutWidth = new System.Windows.Forms.Label();
            this.linVisibleWidth = new System.Windows.Forms.NumericUpDown();
            this.linMinimalBusinessWasteSize = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.linOffset = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.linGap = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.projectPropertiesGuillotine = new System.Windows.Forms.GroupBox();
            this.guilAuxTextsLayerSetting = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.guilAuxLinesLayerSetting = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.guilGap = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.guilLayerNameSetting = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.guilOffset = new System.Windows.Forms.TextBox();
            this.guilMinimalBusinessWasteSize = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.projectPropertiesFigure = new System.Windows.Forms.GroupBox();
            this.projectFigurePropsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.figAlgorithmSelectionTable = new System.Windows.Forms.TableLayoutPanel();
            this.figAlgorithmSelectionLabel = new System.Windows.Forms.Label();
            this.figLibSelectionCB = new System.Windows.Forms.ComboBox();
            this.projectFigureGeomPropsTable = new System.Windows.Forms.TableLayoutPanel();
            this.figClearenceLabel = new System.Windows.Forms.Label();
            this.figClearenceValue = new System.Windows.Forms.NumericUpDown();
            this.figCollarWidthLabel = new System.Windows.Forms.Label();
            this.figCollarWidthValue = new System.Windows.Forms.NumericUpDown();
            this.figRestMinAreaLabel = new System.Windows.Forms.Label();
            this.figRestMinAreaValue = new System.Windows.Forms.NumericUpDown();
            this.figDirectionLabel = new System.Windows.Forms.Label();
            this.figDirectionCB = new System.Windows.Forms.ComboBox();
            this.figStartingCornerLabel = new System.Windows.Forms.Label();
            this.figStartingCorner = new System.Windows.Forms.ComboBox();
            this.projectFigureExtraProps = new System.Windows.Forms.TableLayoutPanel();
            this.figAllowPartInPart = new System.Windows.Forms.CheckBox();
            this.figCalculateRests = new System.Windows.Forms.CheckBox();
            this.figEnableMinimizeCutLength = new System.Windows.Forms.CheckBox();
            this.figEnableExactNesting = new System.Windows.Forms.CheckBox();
            this.projectFigureLayerProps = new System.Windows.Forms.TableLayoutPanel();
            this.figPartsLayerNameLabel = new System.Windows.Forms.Label();
            this.figPartsLayerNameText = new System.Windows.Forms.TextBox();
            this.figSheetsLayerNameLabel = new System.Windows.Forms.Label();
            this.figSheetsLayerNameText = new System.Windows.Forms.TextBox();
            this.figAuxTextsLayerNameLabel = new System.Windows.Forms.Label();
            this.figAuxTextsLayerNameText = new System.Windows.Forms.TextBox();
            this.figAuxLinesLayerNameLabel = new System.Windows.Forms.Label();
            this.figAuxLinesLayerNameText = new System.Windows.Forms.TextBox();
            this.figOptimizationGroupBox = new System.Windows.Forms.GroupBox();
            this.figOptimizationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.figAnyShapeOptimizationSettingsTable = new System.Windows.Forms.TableLayoutPanel();
            this.figAnyShapeOptimizationUpDown = new System.Windows.Forms.NumericUpDown();
            this.figAnyShapeOptimizationTrackBar = new System.Windows.Forms.TrackBar();
            this.figAnyShapeOptimizationRightSideLabel = new System.Windows.Forms.Label();
            this.figAnyShapeOptimizationLeftSideLabel = new System.Windows.Forms.Label();
            this.figAnyShapeOptimizationLabel = new System.Windows.Forms.Label();
            this.figNestlibOptimizationSettingsTable = new System.Windows.Forms.TableLayoutPanel();
            this.figEnableNextGenAlgorithm = new System.Windows.Forms.CheckBox();
            this.figNextGenTimeLimitValue = new System.Windows.Forms.NumericUpDown();
            this.figNextGenTimeLimitCheckBox = new System.Windows.Forms.CheckBox();
            this.figOptimizationCommonSettingsTable = new System.Windows.Forms.TableLayoutPanel();
            this.figResolution = new System.Windows.Forms.ComboBox();
            this.figResolutionLabel = new System.Windows.Forms.Label();
            this.figFlexure = new System.Windows.Forms.NumericUpDown();
            this.figFlexureLabel = new System.Windows.Forms.Label();
            this.figGlobalAngleStep = new System.Windows.Forms.NumericUpDown();
            this.figGlobalAngleStepLabel = new System.Windows.Forms.Label();
            this.cmbProjectUnit = new System.Windows.Forms.ComboBox();
            this.tabParts = new System.Windows.Forms.TabPage();
            this.splitParts = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gridViewParts = new SelroLia.Nesting.UI.FastDataGridView();
            this.partContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updatePartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removePartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simplificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.segmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arcsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnImportPartFromFile = new System.Windows.Forms.Button();
            this.btnAddPart = new System.Windows.Forms.Button();
            this.btnDeletePart = new System.Windows.Forms.Button();
            this._partControl = new PartControl();
            this.tabSheets = new System.Windows.Forms.TabPage();
            this.splitSheets = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnAddSheet = new System.Windows.Forms.Button();
            this.sheetsDefectsSplit = new System.Windows.Forms.SplitContainer();
            this.gridViewSheets = new SelroLia.Nesting.UI.FastDataGridView();
            this.sheetContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteSheetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateSheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sheetPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupDefects = new System.Windows.Forms.GroupBox();
            this.chkGuilIgnoreDefects = new System.Windows.Forms.CheckBox();
            this.gridViewDefects = new SelroLia.Nesting.UI.FastDataGridView();
            this.dftContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteDftsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddDefect = new System.Windows.Forms.Button();
            this.btnDeleteDefect = new System.Windows.Forms.Button();
            this.btnDeleteSheet = new System.Windows.Forms.Button();
            this.btnImportSheetFromFile = new System.Windows.Forms.Button();
            this._sheetControl = new SheetControl();
            this.tabScheme = new System.Windows.Forms.TabPage();
            this.splitScheme = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splcTables = new System.Windows.Forms.SplitContainer();
            this.grpMaterials = new System.Windows.Forms.GroupBox();
            this.gridUsedMaterials = new System.Windows.Forms.DataGridView();
            this.splcSubtables = new System.Windows.Forms.SplitContainer();
            this.grpSheets = new System.Windows.Forms.GroupBox();
            this.gridViewLayouts = new SelroLia.Nesting.UI.FastDataGridView();
            this.grpParts = new System.Windows.Forms.GroupBox();
            this.gridPartsOnLayouts = new SelroLia.Nesting.UI.FastDataGridView();
            this.btnShowReport = new System.Windows.Forms.Button();
            this.btnExportToCAD = new System.Windows.Forms.Button();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.layoutView = new RenvoRo.LayoutControl.LayoutView();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newLinearTypeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newGuillotineTypeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newFigureTypeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromProductStructureSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.fromProductStructureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromDOCsProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toDOCsProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toSelroLiaMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearResultMainMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectFormToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.toolStripContainer2.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer2.ContentPanel.SuspendLayout();
            this.toolStripContainer2.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer2.SuspendLayout();
            this.mainStatusStrip.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.tabParameters.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.projectPropertiesLinear.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linVisibleWidth)).BeginInit();
            this.projectPropertiesGuillotine.SuspendLayout();
            this.projectPropertiesFigure.SuspendLayout();
            this.projectFigurePropsPanel.SuspendLayout();
            this.figAlgorithmSelectionTable.SuspendLayout();
            this.projectFigureGeomPropsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figClearenceValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.figCollarWidthValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.figRestMinAreaValue)).BeginInit();
            this.projectFigureExtraProps.SuspendLayout();
            this.projectFigureLayerProps.SuspendLayout();
            this.figOptimizationGroupBox.SuspendLayout();
            this.figOptimizationPanel.SuspendLayout();
            this.figAnyShapeOptimizationSettingsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figAnyShapeOptimizationUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.figAnyShapeOptimizationTrackBar)).BeginInit();
            this.figNestlibOptimizationSettingsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figNextGenTimeLimitValue)).BeginInit();
            this.figOptimizationCommonSettingsTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figFlexure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.figGlobalAngleStep)).BeginInit();
            this.tabParts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitParts)).BeginInit();
            this.splitParts.Panel1.SuspendLayout();
            this.splitParts.Panel2.SuspendLayout();
            this.splitParts.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewParts)).BeginInit();
            this.partContextMenuStrip.SuspendLayout();
            this.tabSheets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitSheets)).BeginInit();
            this.splitSheets.Panel1.SuspendLayout();
            this.splitSheets.Panel2.SuspendLayout();
            this.splitSheets.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sheetsDefectsSplit)).BeginInit();
            this.sheetsDefectsSplit.Panel1.SuspendLayout();
            this.sheetsDefectsSplit.Panel2.SuspendLayout();
            this.sheetsDefectsSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSheets)).BeginInit();
            this.sheetContextMenuStrip.SuspendLayout();
            this.groupDefects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDefects)).BeginInit();
            this.dftContextMenuStrip.SuspendLayout();
            this.tabScheme.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitScheme)).BeginInit();
            this.splitScheme.Panel1.SuspendLayout();
            this.splitScheme.Panel2.SuspendLayout();
            this.splitScheme.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splcTables)).BeginInit();
            this.splcTables.Panel1.SuspendLayout();
            this.splcTables.Panel2.SuspendLayout();
            this.splcTables.SuspendLayout();
            this.grpMaterials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridUsedMaterials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splcSubtables)).BeginInit();
            this.splcSubtables.Panel1.SuspendLayout();
            this.splcSubtables.Panel2.SuspendLayout();
            this.splcSubtables.SuspendLayout();
            this.grpSheets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLayouts)).BeginInit();
            this.grpParts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPartsOnLayouts)).BeginInit();
            this.mainMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer2
            // 
            // 
            // toolStripContainer2.BottomToolStripPanel
            // 
            this.toolStripContainer2.BottomToolStripPanel.Controls.Add(this.mainStatusStrip);
            resources.ApplyResources(this.toolStripContainer2.ContentPanel, "toolStripContainer2.ContentPanel");
            this.toolStripContainer2.ContentPanel.Controls.Add(this.TabControl);
            resources.ApplyResources(this.toolStripContainer2, "toolStripContainer2");
            this.toolStripContainer2.Name = "toolStripContainer2";
            // 
            // toolStripContainer2.TopToolStripPanel
            // 
            this.toolStripContainer2.TopToolStripPanel.Controls.Add(this.mainMenuStrip);
            // 
            // mainStatusStrip
            // 
            resources.ApplyResources(this.mainStatusStrip, "mainStatusStrip");
            this.mainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AppStatusLabel});
            this.mainStatusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.mainStatusStrip.Name = "mainStatusStrip";
            // 
            // AppStatusLabel
            // 
            this.AppStatusLabel.Name = "AppStatusLabel";
            resources.ApplyResources(this.AppStatusLabel, "AppStatusLabel");
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.tabParameters);
            this.TabControl.Controls.Add(this.tabParts);
            this.TabControl.Controls.Add(this.tabSheets);
            this.TabControl.Controls.Add(this.tabScheme);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.TabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabControl_Selected);
            // 
            // tabParameters
            // 
            this.tabParameters.BackColor = System.Drawing.SystemColors.Control;
            this.tabParameters.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.tabParameters, "tabParameters");
            this.tabParameters.Name = "tabParameters";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.txtProjectName, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.label19, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.flowLayoutPanel2, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.cmbProjectUnit, 2, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtProjectName
            // 
            resources.ApplyResources(this.txtProjectName, "txtProjectName");
            this.tableLayoutPanel4.SetColumnSpan(this.txtProjectName, 2);
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.TextChanged += new System.EventHandler(this.projectNameText_TextChanged);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // flowLayoutPanel2
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.flowLayoutPanel2, 3);
            this.flowLayoutPanel2.Controls.Add(this.projectPropertiesLinear);
            this.flowLayoutPanel2.Controls.Add(this.projectPropertiesGuillotine);
            this.flowLayoutPanel2.Controls.Add(this.projectPropertiesFigure);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // projectPropertiesLinear
            // 
            resources.ApplyResources(this.projectPropertiesLinear, "projectPropertiesLinear");
            this.projectPropertiesLinear.BackColor = System.Drawing.SystemColors.Control;
            this.projectPropertiesLinear.Controls.Add(this.lblLinearContoutWidth);
            this.projectPropertiesLinear.Controls.Add(this.linVisibleWidth);
            this.projectPropertiesLinear.Controls.Add(this.linMinimalBusinessWasteSize);
            this.projectPropertiesLinear.Controls.Add(this.label14);
            this.projectPropertiesLinear.Controls.Add(this.linOffset);
            this.projectPropertiesLinear.Controls.Add(this.label8);
            this.projectPropertiesLinear.Controls.Add(this.linGap);
            this.projectPropertiesLinear.Controls.Add(this.label2);
            this.projectPropertiesLinear.Name = "projectPropertiesLinear";
            this.projectPropertiesLinear.TabStop = false;
            // 
            // lblLinearContoutWidth
            // 
            resources.ApplyResources(this.lblLinearContoutWidth, "lblLinearContoutWidth");
            this.lblLinearContoutWidth.Name = "lblLinearContoutWidth";
            // 
            // linVisibleWidth
            // 
            resources.ApplyResources(this.linVisibleWidth, "linVisibleWidth");
            this.linVisibleWidth.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.linVisibleWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.linVisibleWidth.Name = "linVisibleWidth";
            this.linVisibleWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.linVisibleWidth.ValueChanged += new System.EventHandler(this.linVisibleWidth_ValueChanged);
            // 
            // linMinimalBusinessWasteSize
            // 
            resources.ApplyResources(this.linMinimalBusinessWasteSize, "linMinimalBusinessWasteSize");
            this.linMinimalBusinessWasteSize.Name = "linMinimalBusinessWasteSize";
            this.linMinimalBusinessWasteSize.TextChanged += new System.EventHandler(this.linMinimalBusinessWasteSize_TextChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // linOffset
            // 
            resources.ApplyResources(this.linOffset, "linOffset");
            this.linOffset.Name = "linOffset";
            this.linOffset.TextChanged += new System.EventHandler(this.linOffset_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // linGap
            // 
            resources.ApplyResources(this.linGap, "linGap");
            this.linGap.Name = "linGap";
            this.linGap.TextChanged += new System.EventHandler(this.linGap_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // projectPropertiesGuillotine
            // 
            resources.ApplyResources(this.projectPropertiesGuillotine, "projectPropertiesGuillotine");
            this.projectPropertiesGuillotine.Controls.Add(this.guilAuxTextsLayerSetting);
            this.projectPropertiesGuillotine.Controls.Add(this.label13);
            this.projectPropertiesGuillotine.Controls.Add(this.guilAuxLinesLayerSetting);
            this.projectPropertiesGuillotine.Controls.Add(this.label9);
            this.projectPropertiesGuillotine.Controls.Add(this.label5);
            this.projectPropertiesGuillotine.Controls.Add(this.guilGap);
            this.projectPropertiesGuillotine.Controls.Add(this.label11);
            this.projectPropertiesGuillotine.Controls.Add(this.guilLayerNameSetting);
            this.projectPropertiesGuillotine.Controls.Add(this.label10);
            this.projectPropertiesGuillotine.Controls.Add(this.guilOffset);
            this.projectPropertiesGuillotine.Controls.Add(this.guilMinimalBusinessWasteSize);
            this.projectPropertiesGuillotine.Controls.Add(this.label3);
            this.projectPropertiesGuillotine.Name = "projectPropertiesGuillotine";
            this.projectPropertiesGuillotine.TabStop = false;
            // 
            // guilAuxTextsLayerSetting
            // 
            resources.ApplyResources(this.guilAuxTextsLayerSetting, "guilAuxTextsLayerSetting");
            this.guilAuxTextsLayerSetting.Name = "guilAuxTextsLayerSetting";
            this.guilAuxTextsLayerSetting.TextChanged += new System.EventHandler(this.guilAuxTextsLayerSetting_TextChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // guilAuxLinesLayerSetting
            // 
            resources.ApplyResources(this.guilAuxLinesLayerSetting, "guilAuxLinesLayerSetting");
            this.guilAuxLinesLayerSetting.Name = "guilAuxLinesLayerSetting";
            this.guilAuxLinesLayerSetting.TextChanged += new System.EventHandler(this.guilAuxLinesLayerSetting_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // guilGap
            // 
            resources.ApplyResources(this.guilGap, "guilGap");
            this.guilGap.Name = "guilGap";
            this.guilGap.TextChanged += new System.EventHandler(this.guilGap_TextChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // guilLayerNameSetting
            // 
            resources.ApplyResources(this.guilLayerNameSetting, "guilLayerNameSetting");
            this.guilLayerNameSetting.Name = "guilLayerNameSetting";
            this.guilLayerNameSetting.TextChanged += new System.EventHandler(this.guilLayerNameSetting_TextChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // guilOffset
            // 
            resources.ApplyResources(this.guilOffset, "guilOffset");
            this.guilOffset.Name = "guilOffset";
            this.guilOffset.TextChanged += new System.EventHandler(this.guilOffset_TextChanged);
            // 
            // guilMinimalBusinessWasteSize
            // 
            resources.ApplyResources(this.guilMinimalBusinessWasteSize, "guilMinimalBusinessWasteSize");
            this.guilMinimalBusinessWasteSize.Name = "guilMinimalBusinessWasteSize";
            this.guilMinimalBusinessWasteSize.TextChanged += new System.EventHandler(this.guilMinimalBusinessWasteSize_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // projectPropertiesFigure
            // 
            resources.ApplyResources(this.projectPropertiesFigure, "projectPropertiesFigure");
            this.projectPropertiesFigure.Controls.Add(this.projectFigurePropsPanel);
            this.projectPropertiesFigure.Name = "projectPropertiesFigure";
            this.projectPropertiesFigure.TabStop = false;
            // 
            // projectFigurePropsPanel
            // 
            resources.ApplyResources(this.projectFigurePropsPanel, "projectFigurePropsPanel");
            this.projectFigurePropsPanel.Controls.Add(this.figAlgorithmSelectionTable);
            this.projectFigurePropsPanel.Controls.Add(this.projectFigureGeomPropsTable);
            this.projectFigurePropsPanel.Controls.Add(this.projectFigureExtraProps);
            this.projectFigurePropsPanel.Controls.Add(this.projectFigureLayerProps);
            this.projectFigurePropsPanel.Controls.Add(this.figOptimizationGroupBox);
            this.projectFigurePropsPanel.Name = "projectFigurePropsPanel";
            // 
            // figAlgorithmSelectionTable
            // 
            resources.ApplyResources(this.figAlgorithmSelectionTable, "figAlgorithmSelectionTable");
            this.figAlgorithmSelectionTable.Controls.Add(this.figAlgorithmSelectionLabel, 0, 0);
            this.figAlgorithmSelectionTable.Controls.Add(this.figLibSelectionCB, 1, 0);
            this.figAlgorithmSelectionTable.Name = "figAlgorithmSelectionTable";
            // 
            // figAlgorithmSelectionLabel
            // 
            resources.ApplyResources(this.figAlgorithmSelectionLabel, "figAlgorithmSelectionLabel");
            this.figAlgorithmSelectionLabel.Name = "figAlgorithmSelectionLabel";
            // 
            // figLibSelectionCB
            // 
            resources.ApplyResources(this.figLibSelectionCB, "figLibSelectionCB");
            this.figLibSelectionCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.figLibSelectionCB.FormattingEnabled = true;
            this.figLibSelectionCB.Items.AddRange(new object[] {
            resources.GetString("figLibSelectionCB.Items"),
            resources.GetString("figLibSelectionCB.Items1")});
            this.figLibSelectionCB.Name = "figLibSelectionCB";
            this.figLibSelectionCB.SelectedIndexChanged += new System.EventHandler(this.figLibSelectionCB_SelectedIndexChanged);
            // 
            // projectFigureGeomPropsTable
            // 
            resources.ApplyResources(this.projectFigureGeomPropsTable, "projectFigureGeomPropsTable");
            this.projectFigureGeomPropsTable.Controls.Add(this.figClearenceLabel, 0, 0);
            this.projectFigureGeomPropsTable.Controls.Add(this.figClearenceValue, 1, 0);
            this.projectFigureGeomPropsTable.Controls.Add(this.figCollarWidthLabel, 0, 1);
            this.projectFigureGeomPropsTable.Controls.Add(this.figCollarWidthValue, 1, 1);
            this.projectFigureGeomPropsTable.Controls.Add(this.figRestMinAreaLabel, 0, 2);
            this.projectFigureGeomPropsTable.Controls.Add(this.figRestMinAreaValue, 1, 2);
            this.projectFigureGeomPropsTable.Controls.Add(this.figDirectionLabel, 0, 3);
            this.projectFigureGeomPropsTable.Controls.Add(this.figDirectionCB, 1, 3);
            this.projectFigureGeomPropsTable.Controls.Add(this.figStartingCornerLabel, 0, 4);
            this.projectFigureGeomPropsTable.Controls.Add(this.figStartingCorner, 1, 4);
            this.projectFigureGeomPropsTable.Name = "projectFigureGeomPropsTable";
            // 
            // figClearenceLabel
            // 
            resources.ApplyResources(this.figClearenceLabel, "figClearenceLabel");
            this.figClearenceLabel.Name = "figClearenceLabel";
            // 
            // figClearenceValue
            // 
            resources.ApplyResources(this.figClearenceValue, "figClearenceValue");
            this.figClearenceValue.DecimalPlaces = 2;
            this.figClearenceValue.Name = "figClearenceValue";
            this.figClearenceValue.ValueChanged += new System.EventHandler(this.figGap_ValueChanged);
            // 
            // figCollarWidthLabel
            // 
            resources.ApplyResources(this.figCollarWidthLabel, "figCollarWidthLabel");
            this.figCollarWidthLabel.Name = "figCollarWidthLabel";
            // 
            // figCollarWidthValue
            // 
            this.figCollarWidthValue.DecimalPlaces = 2;
            resources.ApplyResources(this.figCollarWidthValue, "figCollarWidthValue");
            this.figCollarWidthValue.Name = "figCollarWidthValue";
            this.figCollarWidthValue.ValueChanged += new System.EventHandler(this.figOffset_ValueChanged);
            // 
            // figRestMinAreaLabel
            // 
            resources.ApplyResources(this.figRestMinAreaLabel, "figRestMinAreaLabel");
            this.figRestMinAreaLabel.Name = "figRestMinAreaLabel";
            // 
            // figRestMinAreaValue
            // 
            this.figRestMinAreaValue.DecimalPlaces = 2;
            resources.ApplyResources(this.figRestMinAreaValue, "figRestMinAreaValue");
            this.figRestMinAreaValue.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.figRestMinAreaValue.Name = "figRestMinAreaValue";
            this.figRestMinAreaValue.ValueChanged += new System.EventHandler(this.figRestMinArea_ValueChanged);
            // 
            // figDirectionLabel
            // 
            resources.ApplyResources(this.figDirectionLabel, "figDirectionLabel");
            this.figDirectionLabel.Name = "figDirectionLabel";
            // 
            // figDirectionCB
            // 
            resources.ApplyResources(this.figDirectionCB, "figDirectionCB");
            this.figDirectionCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.figDirectionCB.FormattingEnabled = true;
            this.figDirectionCB.Name = "figDirectionCB";
            this.figDirectionCB.SelectedIndexChanged += new System.EventHandler(this.figDirection_SelectedIndexChanged);
            // 
            // figStartingCornerLabel
            // 
            resources.ApplyResources(this.figStartingCornerLabel, "figStartingCornerLabel");
            this.figStartingCornerLabel.Name = "figStartingCornerLabel";
            // 
            // figStartingCorner
            // 
            resources.ApplyResources(this.figStartingCorner, "figStartingCorner");
            this.figStartingCorner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.figStartingCorner.FormattingEnabled = true;
            this.figStartingCorner.Name = "figStartingCorner";
            this.figStartingCorner.SelectedIndexChanged += new System.EventHandler(this.figStartingCorner_SelectedIndexChanged);
            // 
            // projectFigureExtraProps
            // 
            resources.ApplyResources(this.projectFigureExtraProps, "projectFigureExtraProps");
            this.projectFigureExtraProps.Controls.Add(this.figAllowPartInPart, 0, 0);
            this.projectFigureExtraProps.Controls.Add(this.figCalculateRests, 0, 1);
            this.projectFigureExtraProps.Controls.Add(this.figEnableMinimizeCutLength, 0, 2);
            this.projectFigureExtraProps.Controls.Add(this.figEnableExactNesting, 0, 3);
            this.projectFigureExtraProps.Name = "projectFigureExtraProps";
            // 
            // figAllowPartInPart
            // 
            resources.ApplyResources(this.figAllowPartInPart, "figAllowPartInPart");
            this.figAllowPartInPart.Name = "figAllowPartInPart";
            this.figAllowPartInPart.UseVisualStyleBackColor = true;
            this.figAllowPartInPart.CheckedChanged += new System.EventHandler(this.figAllowPartInPart_CheckedChanged);
            // 
            // figCalculateRests
            // 
            resources.ApplyResources(this.figCalculateRests, "figCalculateRests");
            this.figCalculateRests.Name = "figCalculateRests";
            this.figCalculateRests.UseVisualStyleBackColor = true;
            this.figCalculateRests.CheckedChanged += new System.EventHandler(this.figCalculateRests_CheckedChanged);
            // 
            // figEnableMinimizeCutLength
            // 
            resources.ApplyResources(this.figEnableMinimizeCutLength, "figEnableMinimizeCutLength");
            this.figEnableMinimizeCutLength.Name = "figEnableMinimizeCutLength";
            this.figEnableMinimizeCutLength.UseVisualStyleBackColor = true;
            this.figEnableMinimizeCutLength.CheckedChanged += new System.EventHandler(this.figEnableMinimizeCutLength_CheckedChanged);
            // 
            // figEnableExactNesting
            // 
            resources.ApplyResources(this.figEnableExactNesting, "figEnableExactNesting");
            this.figEnableExactNesting.Name = "figEnableExactNesting";
            this.figEnableExactNesting.UseVisualStyleBackColor = true;
            this.figEnableExactNesting.CheckedChanged += new System.EventHandler(this.figEnableExactNesting_CheckedChanged);
            // 
            // projectFigureLayerProps
            // 
            resources.ApplyResources(this.projectFigureLayerProps, "projectFigureLayerProps");
            this.projectFigureLayerProps.Controls.Add(this.figPartsLayerNameLabel, 0, 0);
            this.projectFigureLayerProps.Controls.Add(this.figPartsLayerNameText, 1, 0);
            this.projectFigureLayerProps.Controls.Add(this.figSheetsLayerNameLabel, 0, 1);
            this.projectFigureLayerProps.Controls.Add(this.figSheetsLayerNameText, 1, 1);
            this.projectFigureLayerProps.Controls.Add(this.figAuxTextsLayerNameLabel, 0, 2);
            this.projectFigureLayerProps.Controls.Add(this.figAuxTextsLayerNameText, 1, 2);
            this.projectFigureLayerProps.Controls.Add(this.figAuxLinesLayerNameLabel, 0, 3);
            this.projectFigureLayerProps.Controls.Add(this.figAuxLinesLayerNameText, 1, 3);
            this.projectFigureLayerProps.Name = "projectFigureLayerProps";
            // 
            // figPartsLayerNameLabel
            // 
            resources.ApplyResources(this.figPartsLayerNameLabel, "figPartsLayerNameLabel");
            this.figPartsLayerNameLabel.Name = "figPartsLayerNameLabel";
            // 
            // figPartsLayerNameText
            // 
            resources.ApplyResources(this.figPartsLayerNameText, "figPartsLayerNameText");
            this.figPartsLayerNameText.Name = "figPartsLayerNameText";
            this.figPartsLayerNameText.TextChanged += new System.EventHandler(this.figLayerNameSetting_TextChanged);
            // 
            // figSheetsLayerNameLabel
            // 
            resources.ApplyResources(this.figSheetsLayerNameLabel, "figSheetsLayerNameLabel");
            this.figSheetsLayerNameLabel.Name = "figSheetsLayerNameLabel";
            // 
            // figSheetsLayerNameText
            // 
            resources.ApplyResources(this.figSheetsLayerNameText, "figSheetsLayerNameText");
            this.figSheetsLayerNameText.Name = "figSheetsLayerNameText";
            this.figSheetsLayerNameText.TextChanged += new System.EventHandler(this.figLayerNameForSheetsSetting_TextChanged);
            // 
            // figAuxTextsLayerNameLabel
            // 
            resources.ApplyResources(this.figAuxTextsLayerNameLabel, "figAuxTextsLayerNameLabel");
            this.figAuxTextsLayerNameLabel.Name = "figAuxTextsLayerNameLabel";
            // 
            // figAuxTextsLayerNameText
            // 
            resources.ApplyResources(this.figAuxTextsLayerNameText, "figAuxTextsLayerNameText");
            this.figAuxTextsLayerNameText.Name = "figAuxTextsLayerNameText";
            this.figAuxTextsLayerNameText.TextChanged += new System.EventHandler(this.figLayerNameForAuxTextsSetting_TextChanged);
            // 
            // figAuxLinesLayerNameLabel
            // 
            resources.ApplyResources(this.figAuxLinesLayerNameLabel, "figAuxLinesLayerNameLabel");
            this.figAuxLinesLayerNameLabel.Name = "figAuxLinesLayerNameLabel";
            // 
            // figAuxLinesLayerNameText
            // 
            resources.ApplyResources(this.figAuxLinesLayerNameText, "figAuxLinesLayerNameText");
            this.figAuxLinesLayerNameText.Name = "figAuxLinesLayerNameText";
            this.figAuxLinesLayerNameText.TextChanged += new System.EventHandler(this.figLayerNameForAuxLinesSetting_TextChanged);
            // 
            // figOptimizationGroupBox
            // 
            resources.ApplyResources(this.figOptimizationGroupBox, "figOptimizationGroupBox");
            this.figOptimizationGroupBox.Controls.Add(this.figOptimizationPanel);
            this.figOptimizationGroupBox.Name = "figOptimizationGroupBox";
            this.figOptimizationGroupBox.TabStop = false;
            // 
            // figOptimizationPanel
            // 
            resources.ApplyResources(this.figOptimizationPanel, "figOptimizationPanel");
            this.figOptimizationPanel.Controls.Add(this.figAnyShapeOptimizationSettingsTable);
            this.figOptimizationPanel.Controls.Add(this.figNestlibOptimizationSettingsTable);
            this.figOptimizationPanel.Controls.Add(this.figOptimizationCommonSettingsTable);
            this.figOptimizationPanel.Name = "figOptimizationPanel";
            // 
            // figAnyShapeOptimizationSettingsTable
            // 
            resources.ApplyResources(this.figAnyShapeOptimizationSettingsTable, "figAnyShapeOptimizationSettingsTable");
            this.figAnyShapeOptimizationSettingsTable.Controls.Add(this.figAnyShapeOptimizationUpDown, 1, 2);
            this.figAnyShapeOptimizationSettingsTable.Controls.Add(this.figAnyShapeOptimizationTrackBar, 0, 2);
            this.figAnyShapeOptimizationSettingsTable.Controls.Add(this.figAnyShapeOptimizationRightSideLabel, 1, 1);
            this.figAnyShapeOptimizationSettingsTable.Controls.Add(this.figAnyShapeOptimizationLeftSideLabel, 0, 1);
            this.figAnyShapeOptimizationSettingsTable.Controls.Add(this.figAnyShapeOptimizationLabel, 0, 0);
            this.figAnyShapeOptimizationSettingsTable.Name = "figAnyShapeOptimizationSettingsTable";
            // 
            // figAnyShapeOptimizationUpDown
            // 
            resources.ApplyResources(this.figAnyShapeOptimizationUpDown, "figAnyShapeOptimizationUpDown");
            this.figAnyShapeOptimizationUpDown.Name = "figAnyShapeOptimizationUpDown";
            this.projectFormToolTip.SetToolTip(this.figAnyShapeOptimizationUpDown, resources.GetString("figAnyShapeOptimizationUpDown.ToolTip"));
            this.figAnyShapeOptimizationUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.figAnyShapeOptimizationUpDown.ValueChanged += new System.EventHandler(this.figAnyShapeOptimizationUpDown_ValueChanged);
            // 
            // figAnyShapeOptimizationTrackBar
            // 
            resources.ApplyResources(this.figAnyShapeOptimizationTrackBar, "figAnyShapeOptimizationTrackBar");
            this.figAnyShapeOptimizationTrackBar.BackColor = System.Drawing.SystemColors.Control;
            this.figAnyShapeOptimizationSettingsTable.SetColumnSpan(this.figAnyShapeOptimizationTrackBar, 2);
            this.figAnyShapeOptimizationTrackBar.Maximum = 100;
            this.figAnyShapeOptimizationTrackBar.Name = "figAnyShapeOptimizationTrackBar";
            this.figAnyShapeOptimizationTrackBar.TickFrequency = 10;
            this.figAnyShapeOptimizationTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.figAnyShapeOptimizationTrackBar.Value = 20;
            this.figAnyShapeOptimizationTrackBar.Scroll += new System.EventHandler(this.figAnyShapeOptimizationTrackBar_Scroll);
            // 
            // figAnyShapeOptimizationRightSideLabel
            // 
            resources.ApplyResources(this.figAnyShapeOptimizationRightSideLabel, "figAnyShapeOptimizationRightSideLabel");
            this.figAnyShapeOptimizationRightSideLabel.Name = "figAnyShapeOptimizationRightSideLabel";
            // 
            // figAnyShapeOptimizationLeftSideLabel
            // 
            resources.ApplyResources(this.figAnyShapeOptimizationLeftSideLabel, "figAnyShapeOptimizationLeftSideLabel");
            this.figAnyShapeOptimizationLeftSideLabel.Name = "figAnyShapeOptimizationLeftSideLabel";
            // 
            // figAnyShapeOptimizationLabel
            // 
            resources.ApplyResources(this.figAnyShapeOptimizationLabel, "figAnyShapeOptimizationLabel");
            this.figAnyShapeOptimizationSettingsTable.SetColumnSpan(this.figAnyShapeOptimizationLabel, 2);
            this.figAnyShapeOptimizationLabel.Name = "figAnyShapeOptimizationLabel";
            // 
            // figNestlibOptimizationSettingsTable
            // 
            resources.ApplyResources(this.figNestlibOptimizationSettingsTable, "figNestlibOptimizationSettingsTable");
            this.figNestlibOptimizationSettingsTable.Controls.Add(this.figEnableNextGenAlgorithm, 0, 0);
            this.figNestlibOptimizationSettingsTable.Controls.Add(this.figNextGenTimeLimitValue, 1, 1);
            this.figNestlibOptimizationSettingsTable.Controls.Add(this.figNextGenTimeLimitCheckBox, 0, 1);
            this.figNestlibOptimizationSettingsTable.Name = "figNestlibOptimizationSettingsTable";
            // 
            // figEnableNextGenAlgorithm
            // 
            resources.ApplyResources(this.figEnableNextGenAlgorithm, "figEnableNextGenAlgorithm");
            this.figEnableNextGenAlgorithm.Name = "figEnableNextGenAlgorithm";
            this.figEnableNextGenAlgorithm.UseVisualStyleBackColor = true;
            this.figEnableNextGenAlgorithm.CheckedChanged += new System.EventHandler(this.figEnableNextGenAlgorithm_CheckedChanged);
            // 
            // figNextGenTimeLimitValue
            // 
            resources.ApplyResources(this.figNextGenTimeLimitValue, "figNextGenTimeLimitValue");
            this.figNextGenTimeLimitValue.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.figNextGenTimeLimitValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.figNextGenTimeLimitValue.Name = "figNextGenTimeLimitValue";
            this.figNextGenTimeLimitValue.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.figNextGenTimeLimitValue.ValueChanged += new System.EventHandler(this.figNextGenTimeLimitValue_ValueChanged);
            // 
            // figNextGenTimeLimitCheckBox
            // 
            resources.ApplyResources(this.figNextGenTimeLimitCheckBox, "figNextGenTimeLimitCheckBox");
            this.figNextGenTimeLimitCheckBox.Name = "figNextGenTimeLimitCheckBox";
            this.figNextGenTimeLimitCheckBox.UseVisualStyleBackColor = true;
            this.figNextGenTimeLimitCheckBox.CheckedChanged += new System.EventHandler(this.figNextGenTimeLimitCheckBox_CheckedChanged);
            // 
            // figOptimizationCommonSettingsTable
            // 
            resources.ApplyResources(this.figOptimizationCommonSettingsTable, "figOptimizationCommonSettingsTable");
            this.figOptimizationCommonSettingsTable.Controls.Add(this.figResolution, 1, 2);
            this.figOptimizationCommonSettingsTable.Controls.Add(this.figResolutionLabel, 0, 2);
            this.figOptimizationCommonSettingsTable.Controls.Add(this.figFlexure, 1, 1);
            this.figOptimizationCommonSettingsTable.Controls.Add(this.figFlexureLabel, 0, 1);
            this.figOptimizationCommonSettingsTable.Controls.Add(this.figGlobalAngleStep, 1, 0);
            this.figOptimizationCommonSettingsTable.Controls.Add(this.figGlobalAngleStepLabel, 0, 0);
            this.figOptimizationCommonSettingsTable.Name = "figOptimizationCommonSettingsTable";
            // 
            // figResolution
            // 
            resources.ApplyResources(this.figResolution, "figResolution");
            this.figResolution.FormattingEnabled = true;
            this.figResolution.Items.AddRange(new object[] {
            resources.GetString("figResolution.Items"),
            resources.GetString("figResolution.Items1"),
            resources.GetString("figResolution.Items2"),
            resources.GetString("figResolution.Items3"),
            resources.GetString("figResolution.Items4"),
            resources.GetString("figResolution.Items5"),
            resources.GetString("figResolution.Items6"),
            resources.GetString("figResolution.Items7"),
            resources.GetString("figResolution.Items8"),
            resources.GetString("figResolution.Items9"),
            resources.GetString("figResolution.Items10"),
            resources.GetString("figResolution.Items11"),
            resources.GetString("figResolution.Items12")});
            this.figResolution.Name = "figResolution";
            this.figResolution.SelectedIndexChanged += new System.EventHandler(this.figResolution_SelectedIndexChanged);
            this.figResolution.TextChanged += new System.EventHandler(this.figResolution_TextChanged);
            // 
            // figResolutionLabel
            // 
            resources.ApplyResources(this.figResolutionLabel, "figResolutionLabel");
            this.figResolutionLabel.Name = "figResolutionLabel";
            // 
            // figFlexure
            // 
            this.figFlexure.DecimalPlaces = 2;
            resources.ApplyResources(this.figFlexure, "figFlexure");
            this.figFlexure.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.figFlexure.Name = "figFlexure";
            this.figFlexure.ValueChanged += new System.EventHandler(this.figFlexure_ValueChanged);
            // 
            // figFlexureLabel
            // 
            resources.ApplyResources(this.figFlexureLabel, "figFlexureLabel");
            this.figFlexureLabel.Name = "figFlexureLabel";
            // 
            // figGlobalAngleStep
            // 
            this.figGlobalAngleStep.DecimalPlaces = 2;
            resources.ApplyResources(this.figGlobalAngleStep, "figGlobalAngleStep");
            this.figGlobalAngleStep.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.figGlobalAngleStep.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.figGlobalAngleStep.Name = "figGlobalAngleStep";
            this.figGlobalAngleStep.ValueChanged += new System.EventHandler(this.figGlobalAngleStep_ValueChanged);
            // 
            // figGlobalAngleStepLabel
            // 
            resources.ApplyResources(this.figGlobalAngleStepLabel, "figGlobalAngleStepLabel");
            this.figGlobalAngleStepLabel.Name = "figGlobalAngleStepLabel";
            // 
            // cmbProjectUnit
            // 
            resources.ApplyResources(this.cmbProjectUnit, "cmbProjectUnit");
            this.cmbProjectUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProjectUnit.DropDownWidth = 1;
            this.cmbProjectUnit.FormattingEnabled = true;
            this.cmbProjectUnit.Name = "cmbProjectUnit";
            this.cmbProjectUnit.SelectedIndexChanged += new System.EventHandler(this.projectUnit_SelectedIndexChanged);
            // 
            // tabParts
            // 
            this.tabParts.BackColor = System.Drawing.SystemColors.Control;
            this.tabParts.Controls.Add(this.splitParts);
            resources.ApplyResources(this.tabParts, "tabParts");
            this.tabParts.Name = "tabParts";
            // 
            // splitParts
            // 
            resources.ApplyResources(this.splitParts, "splitParts");
            this.splitParts.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitParts.Name = "splitParts";
            // 
            // splitParts.Panel1
            // 
            this.splitParts.Panel1.Controls.Add(this.tableLayoutPanel2);
            // 
            // splitParts.Panel2
            // 
            this.splitParts.Panel2.Controls.Add(this._partControl);
            this.splitParts.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitParts_SplitterMoved);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.gridViewParts, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnImportPartFromFile, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnAddPart, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnDeletePart, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // gridViewParts
            // 
            this.gridViewParts.AllowUserToDeleteRows = false;
            this.gridViewParts.AllowUserToResizeRows = false;
            this.gridViewParts.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridViewParts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.gridViewParts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableLayoutPanel2.SetColumnSpan(this.gridViewParts, 3);
            this.gridViewParts.ContextMenuStrip = this.partContextMenuStrip;
            resources.ApplyResources(this.gridViewParts, "gridViewParts");
            this.gridViewParts.Name = "gridViewParts";
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle14.NullValue = null;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridViewParts.RowHeadersDefaultCellStyle = dataGridViewCellStyle14;
            this.gridViewParts.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.gridViewParts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridViewParts.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewParts_CellContentClick);
            this.gridViewParts.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridViewParts_CellFormatting);
            this.gridViewParts.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewParts_CellLeave);
            this.gridViewParts.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridViewParts_CellValidating);
            this.gridViewParts.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridViewParts_CurrentCellDirtyStateChanged);
            this.gridViewParts.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridViewParts_DataError);
            this.gridViewParts.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.gridViewParts_EditingControlShowing);
            this.gridViewParts.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.gridViewParts_RowPrePaint);
            this.gridViewParts.SelectionChanged += new System.EventHandler(this.gridViewParts_SelectionChanged);
            this.gridViewParts.Sorted += new System.EventHandler(this.gridViewParts_Sorted);
            this.gridViewParts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewParts_KeyDown);
            this.gridViewParts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewParts_MouseDown);
            // 
            // partContextMenuStrip
            // 
            resources.ApplyResources(this.partContextMenuStrip, "partContextMenuStrip");
            this.partContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteDataToolStripMenuItem,
            this.updatePartToolStripMenuItem,
            this.removePartToolStripMenuItem,
            this.simplificationToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.partContextMenuStrip.Name = "contextMenuStrip1";
            this.partContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.partContextMenuStrip_Opening);
            // 
            // pasteDataToolStripMenuItem
            // 
            this.pasteDataToolStripMenuItem.Name = "pasteDataToolStripMenuItem";
            resources.ApplyResources(this.pasteDataToolStripMenuItem, "pasteDataToolStripMenuItem");
            this.pasteDataToolStripMenuItem.Click += new System.EventHandler(this.pasteDataToolStripMenuItem_Click);
            // 
            // updatePartToolStripMenuItem
            // 
            this.updatePartToolStripMenuItem.Name = "updatePartToolStripMenuItem";
            resources.ApplyResources(this.updatePartToolStripMenuItem, "updatePartToolStripMenuItem");
            this.updatePartToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // removePartToolStripMenuItem
            // 
            this.removePartToolStripMenuItem.Name = "removePartToolStripMenuItem";
            resources.ApplyResources(this.removePartToolStripMenuItem, "removePartToolStripMenuItem");
            this.removePartToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // simplificationToolStripMenuItem
            // 
            this.simplificationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noToolStripMenuItem,
            this.segmentsToolStripMenuItem,
            this.arcsToolStripMenuItem,
            this.rectToolStripMenuItem});
            this.simplificationToolStripMenuItem.Name = "simplificationToolStripMenuItem";
            resources.ApplyResources(this.simplificationToolStripMenuItem, "simplificationToolStripMenuItem");
            // 
            // noToolStripMenuItem
            // 
            this.noToolStripMenuItem.CheckOnClick = true;
            this.noToolStripMenuItem.Name = "noToolStripMenuItem";
            resources.ApplyResources(this.noToolStripMenuItem, "noToolStripMenuItem");
            this.noToolStripMenuItem.CheckedChanged += new System.EventHandler(this.noToolStripMenuItem_CheckedChanged);
            // 
            // segmentsToolStripMenuItem
            // 
            this.segmentsToolStripMenuItem.CheckOnClick = true;
            this.segmentsToolStripMenuItem.Name = "segmentsToolStripMenuItem";
            resources.ApplyResources(this.segmentsToolStripMenuItem, "segmentsToolStripMenuItem");
            this.segmentsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.segmentsToolStripMenuItem_CheckedChanged);
            // 
            // arcsToolStripMenuItem
            // 
            this.arcsToolStripMenuItem.CheckOnClick = true;
            this.arcsToolStripMenuItem.Name = "arcsToolStripMenuItem";
            resources.ApplyResources(this.arcsToolStripMenuItem, "arcsToolStripMenuItem");
            this.arcsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.arcsToolStripMenuItem_CheckedChanged);
            // 
            // rectToolStripMenuItem
            // 
            this.rectToolStripMenuItem.CheckOnClick = true;
            this.rectToolStripMenuItem.Name = "rectToolStripMenuItem";
            resources.ApplyResources(this.rectToolStripMenuItem, "rectToolStripMenuItem");
            this.rectToolStripMenuItem.CheckedChanged += new System.EventHandler(this.rectToolStripMenuItem_CheckedChanged);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // btnImportPartFromFile
            // 
            resources.ApplyResources(this.btnImportPartFromFile, "btnImportPartFromFile");
            this.btnImportPartFromFile.Name = "btnImportPartFromFile";
            this.projectFormToolTip.SetToolTip(this.btnImportPartFromFile, resources.GetString("btnImportPartFromFile.ToolTip"));
            this.btnImportPartFromFile.UseVisualStyleBackColor = true;
            this.btnImportPartFromFile.Click += new System.EventHandler(this.ImportPartFromFile_Click);
            // 
            // btnAddPart
            // 
            resources.ApplyResources(this.btnAddPart, "btnAddPart");
            this.btnAddPart.Name = "btnAddPart";
            this.projectFormToolTip.SetToolTip(this.btnAddPart, resources.GetString("btnAddPart.ToolTip"));
            this.btnAddPart.UseVisualStyleBackColor = true;
            this.btnAddPart.Click += new System.EventHandler(this.AddPartButton_Click);
            // 
            // btnDeletePart
            // 
            resources.ApplyResources(this.btnDeletePart, "btnDeletePart");
            this.btnDeletePart.Name = "btnDeletePart";
            this.projectFormToolTip.SetToolTip(this.btnDeletePart, resources.GetString("btnDeletePart.ToolTip"));
            this.btnDeletePart.UseVisualStyleBackColor = true;
            this.btnDeletePart.Click += new System.EventHandler(this.DeletePartButton_Click);
            // 
            // _partControl
            // 
            resources.ApplyResources(this._partControl, "_partControl");
            this._partControl.BackColor = System.Drawing.SystemColors.Window;
            this._partControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._partControl.LinearPartWidth = 10D;
            this._partControl.Name = "_partControl";
            this._partControl.PartBorderWidth = 1F;
            this._partControl.RelativeMargin = 0D;
            this._partControl.ShowSimplified = true;
            // 
            // tabSheets
            // 
            this.tabSheets.BackColor = System.Drawing.SystemColors.Control;
            this.tabSheets.Controls.Add(this.splitSheets);
            resources.ApplyResources(this.tabSheets, "tabSheets");
            this.tabSheets.Name = "tabSheets";
            // 
            // splitSheets
            // 
            resources.ApplyResources(this.splitSheets, "splitSheets");
            this.splitSheets.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitSheets.Name = "splitSheets";
            // 
            // splitSheets.Panel1
            // 
            this.splitSheets.Panel1.Controls.Add(this.tableLayoutPanel3);
            // 
            // splitSheets.Panel2
            // 
            this.splitSheets.Panel2.Controls.Add(this._sheetControl);
            this.splitSheets.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitSheets_SplitterMoved);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.btnAddSheet, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.sheetsDefectsSplit, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.btnDeleteSheet, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnImportSheetFromFile, 2, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // btnAddSheet
            // 
            resources.ApplyResources(this.btnAddSheet, "btnAddSheet");
            this.btnAddSheet.Name = "btnAddSheet";
            this.projectFormToolTip.SetToolTip(this.btnAddSheet, resources.GetString("btnAddSheet.ToolTip"));
            this.btnAddSheet.UseVisualStyleBackColor = true;
            this.btnAddSheet.Click += new System.EventHandler(this.AddSheetButton_Click);
            // 
            // sheetsDefectsSplit
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.sheetsDefectsSplit, 3);
            resources.ApplyResources(this.sheetsDefectsSplit, "sheetsDefectsSplit");
            this.sheetsDefectsSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sheetsDefectsSplit.Name = "sheetsDefectsSplit";
            // 
            // sheetsDefectsSplit.Panel1
            // 
            this.sheetsDefectsSplit.Panel1.Controls.Add(this.gridViewSheets);
            // 
            // sheetsDefectsSplit.Panel2
            // 
            this.sheetsDefectsSplit.Panel2.Controls.Add(this.groupDefects);
            // 
            // gridViewSheets
            // 
            this.gridViewSheets.AllowUserToDeleteRows = false;
            this.gridViewSheets.AllowUserToResizeRows = false;
            this.gridViewSheets.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridViewSheets.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridViewSheets.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.gridViewSheets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridViewSheets.ContextMenuStrip = this.sheetContextMenuStrip;
            resources.ApplyResources(this.gridViewSheets, "gridViewSheets");
            this.gridViewSheets.Name = "gridViewSheets";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridViewSheets.RowHeadersDefaultCellStyle = dataGridViewCellStyle16;
            this.gridViewSheets.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.gridViewSheets.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridViewSheets.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewSheets_CellEndEdit);
            this.gridViewSheets.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridViewSheets_CellFormatting);
            this.gridViewSheets.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridViewSheets_CellValidating);
            this.gridViewSheets.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridViewSheets_CurrentCellDirtyStateChanged);
            this.gridViewSheets.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridViewSheets_DataError);
            this.gridViewSheets.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.gridViewSheets_EditingControlShowing);
            this.gridViewSheets.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.gridViewSheets_RowPrePaint);
            this.gridViewSheets.SelectionChanged += new System.EventHandler(this.gridViewSheets_SelectionChanged);
            this.gridViewSheets.Sorted += new System.EventHandler(this.gridViewSheets_Sorted);
            this.gridViewSheets.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewSheets_KeyDown);
            // 
            // sheetContextMenuStrip
            // 
            this.sheetContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteSheetsToolStripMenuItem,
            this.updateSheetToolStripMenuItem,
            this.sheetPropertiesToolStripMenuItem});
            this.sheetContextMenuStrip.Name = "sheetContextMenuStrip";
            resources.ApplyResources(this.sheetContextMenuStrip, "sheetContextMenuStrip");
            this.sheetContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.sheetContextMenuStrip_Opening);
            // 
            // pasteSheetsToolStripMenuItem
            // 
            this.pasteSheetsToolStripMenuItem.Name = "pasteSheetsToolStripMenuItem";
            resources.ApplyResources(this.pasteSheetsToolStripMenuItem, "pasteSheetsToolStripMenuItem");
            this.pasteSheetsToolStripMenuItem.Click += new System.EventHandler(this.pasteSheetsToolStripMenuItem_Click);
            // 
            // updateSheetToolStripMenuItem
            // 
            this.updateSheetToolStripMenuItem.Name = "updateSheetToolStripMenuItem";
            resources.ApplyResources(this.updateSheetToolStripMenuItem, "updateSheetToolStripMenuItem");
            this.updateSheetToolStripMenuItem.Click += new System.EventHandler(this.updateSheetToolStripMenuItem_Click);
            // 
            // sheetPropertiesToolStripMenuItem
            // 
            this.sheetPropertiesToolStripMenuItem.Name = "sheetPropertiesToolStripMenuItem";
            resources.ApplyResources(this.sheetPropertiesToolStripMenuItem, "sheetPropertiesToolStripMenuItem");
            this.sheetPropertiesToolStripMenuItem.Click += new System.EventHandler(this.sheetPropertiesToolStripMenuItem_Click);
            // 
            // groupDefects
            // 
            this.groupDefects.Controls.Add(this.chkGuilIgnoreDefects);
            this.groupDefects.Controls.Add(this.gridViewDefects);
            this.groupDefects.Controls.Add(this.btnAddDefect);
            this.groupDefects.Controls.Add(this.btnDeleteDefect);
            resources.ApplyResources(this.groupDefects, "groupDefects");
            this.groupDefects.Name = "groupDefects";
            this.groupDefects.TabStop = false;
            // 
            // chkGuilIgnoreDefects
            // 
            resources.ApplyResources(this.chkGuilIgnoreDefects, "chkGuilIgnoreDefects");
            this.chkGuilIgnoreDefects.Name = "chkGuilIgnoreDefects";
            this.chkGuilIgnoreDefects.UseVisualStyleBackColor = true;
            this.chkGuilIgnoreDefects.CheckedChanged += new System.EventHandler(this.chkGuilIgnoreDefects_CheckedChanged);
            // 
            // gridViewDefects
            // 
            this.gridViewDefects.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.gridViewDefects, "gridViewDefects");
            this.gridViewDefects.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridViewDefects.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridViewDefects.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle17;
            this.gridViewDefects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridViewDefects.ContextMenuStrip = this.dftContextMenuStrip;
            this.gridViewDefects.MultiSelect = false;
            this.gridViewDefects.Name = "gridViewDefects";
            this.gridViewDefects.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridViewDefects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridViewDefects.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewDefects_CellEndEdit);
            this.gridViewDefects.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridViewDefects_CellFormatting);
            this.gridViewDefects.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridViewDefects_CellValidating);
            this.gridViewDefects.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridViewDefects_DataError);
            this.gridViewDefects.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewDefects_KeyDown);
            // 
            // dftContextMenuStrip
            // 
            this.dftContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteDftsToolStripMenuItem});
            this.dftContextMenuStrip.Name = "dftContextMenuStrip";
            resources.ApplyResources(this.dftContextMenuStrip, "dftContextMenuStrip");
            this.dftContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.dftContextMenuStrip_Opening);
            // 
            // pasteDftsToolStripMenuItem
            // 
            this.pasteDftsToolStripMenuItem.Name = "pasteDftsToolStripMenuItem";
            resources.ApplyResources(this.pasteDftsToolStripMenuItem, "pasteDftsToolStripMenuItem");
            this.pasteDftsToolStripMenuItem.Click += new System.EventHandler(this.pasteDefectsToolStripMenuItem_Click);
            // 
            // btnAddDefect
            // 
            resources.ApplyResources(this.btnAddDefect, "btnAddDefect");
            this.btnAddDefect.Name = "btnAddDefect";
            this.projectFormToolTip.SetToolTip(this.btnAddDefect, resources.GetString("btnAddDefect.ToolTip"));
            this.btnAddDefect.UseVisualStyleBackColor = true;
            this.btnAddDefect.Click += new System.EventHandler(this.AddDefectButton_Click);
            // 
            // btnDeleteDefect
            // 
            resources.ApplyResources(this.btnDeleteDefect, "btnDeleteDefect");
            this.btnDeleteDefect.Name = "btnDeleteDefect";
            this.projectFormToolTip.SetToolTip(this.btnDeleteDefect, resources.GetString("btnDeleteDefect.ToolTip"));
            this.btnDeleteDefect.UseVisualStyleBackColor = true;
            this.btnDeleteDefect.Click += new System.EventHandler(this.DeleteDefectButton_Click);
            // 
            // btnDeleteSheet
            // 
            resources.ApplyResources(this.btnDeleteSheet, "btnDeleteSheet");
            this.btnDeleteSheet.Name = "btnDeleteSheet";
            this.projectFormToolTip.SetToolTip(this.btnDeleteSheet, resources.GetString("btnDeleteSheet.ToolTip"));
            this.btnDeleteSheet.UseVisualStyleBackColor = true;
            this.btnDeleteSheet.Click += new System.EventHandler(this.DeleteSheetButton_Click);
            // 
            // btnImportSheetFromFile
            // 
            resources.ApplyResources(this.btnImportSheetFromFile, "btnImportSheetFromFile");
            this.btnImportSheetFromFile.Name = "btnImportSheetFromFile";
            this.projectFormToolTip.SetToolTip(this.btnImportSheetFromFile, resources.GetString("btnImportSheetFromFile.ToolTip"));
            this.btnImportSheetFromFile.UseVisualStyleBackColor = true;
            this.btnImportSheetFromFile.Click += new System.EventHandler(this.ImportSheetFromFile_Click);
            // 
            // _sheetControl
            // 
            this._sheetControl.BackColor = System.Drawing.SystemColors.Window;
            this._sheetControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._sheetControl, "_sheetControl");
            this._sheetControl.LinearSheetWidth = 10D;
            this._sheetControl.Name = "_sheetControl";
            this._sheetControl.RelativeMargin = 0D;
            this._sheetControl.SheetBorderWidth = 1F;
            // 
            // tabScheme
            // 
            this.tabScheme.BackColor = System.Drawing.SystemColors.Control;
            this.tabScheme.Controls.Add(this.splitScheme);
            resources.ApplyResources(this.tabScheme, "tabScheme");
            this.tabScheme.Name = "tabScheme";
            // 
            // splitScheme
            // 
            resources.ApplyResources(this.splitScheme, "splitScheme");
            this.splitScheme.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitScheme.Name = "splitScheme";
            // 
            // splitScheme.Panel1
            // 
            this.splitScheme.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitScheme.Panel2
            // 
            this.splitScheme.Panel2.Controls.Add(this.layoutView);
            this.splitScheme.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitScheme_SplitterMoved);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.splcTables, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnShowReport, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnExportToCAD, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCalculate, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // splcTables
            // 
            resources.ApplyResources(this.splcTables, "splcTables");
            this.tableLayoutPanel1.SetColumnSpan(this.splcTables, 3);
            this.splcTables.Name = "splcTables";
            // 
            // splcTables.Panel1
            // 
            this.splcTables.Panel1.Controls.Add(this.grpMaterials);
            // 
            // splcTables.Panel2
            // 
            this.splcTables.Panel2.Controls.Add(this.splcSubtables);
            // 
            // grpMaterials
            // 
            this.grpMaterials.Controls.Add(this.gridUsedMaterials);
            resources.ApplyResources(this.grpMaterials, "grpMaterials");
            this.grpMaterials.Name = "grpMaterials";
            this.grpMaterials.TabStop = false;
            // 
            // gridUsedMaterials
            // 
            this.gridUsedMaterials.AllowUserToAddRows = false;
            this.gridUsedMaterials.AllowUserToDeleteRows = false;
            this.gridUsedMaterials.AllowUserToResizeRows = false;
            this.gridUsedMaterials.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridUsedMaterials.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle18;
            this.gridUsedMaterials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            resources.ApplyResources(this.gridUsedMaterials, "gridUsedMaterials");
            this.gridUsedMaterials.MultiSelect = false;
            this.gridUsedMaterials.Name = "gridUsedMaterials";
            this.gridUsedMaterials.ReadOnly = true;
            this.gridUsedMaterials.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridUsedMaterials.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridUsedMaterials.SelectionChanged += new System.EventHandler(this.gridUsedMaterials_SelectionChanged);
            // 
            // splcSubtables
            // 
            resources.ApplyResources(this.splcSubtables, "splcSubtables");
            this.splcSubtables.Name = "splcSubtables";
            // 
            // splcSubtables.Panel1
            // 
            this.splcSubtables.Panel1.Controls.Add(this.grpSheets);
            // 
            // splcSubtables.Panel2
            // 
            this.splcSubtables.Panel2.Controls.Add(this.grpParts);
            // 
            // grpSheets
            // 
            this.grpSheets.Controls.Add(this.gridViewLayouts);
            resources.ApplyResources(this.grpSheets, "grpSheets");
            this.grpSheets.Name = "grpSheets";
            this.grpSheets.TabStop = false;
            // 
            // gridViewLayouts
            // 
            this.gridViewLayouts.AllowUserToAddRows = false;
            this.gridViewLayouts.AllowUserToDeleteRows = false;
            this.gridViewLayouts.AllowUserToResizeRows = false;
            this.gridViewLayouts.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle19.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridViewLayouts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            this.gridViewLayouts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridViewLayouts, "gridViewLayouts");
            this.gridViewLayouts.Name = "gridViewLayouts";
            this.gridViewLayouts.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridViewLayouts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridViewLayouts.SelectionChanged += new System.EventHandler(this.gridViewLayouts_SelectionChanged);
            this.gridViewLayouts.Sorted += new System.EventHandler(this.gridViewLayouts_Sorted);
            // 
            // grpParts
            // 
            this.grpParts.Controls.Add(this.gridPartsOnLayouts);
            resources.ApplyResources(this.grpParts, "grpParts");
            this.grpParts.Name = "grpParts";
            this.grpParts.TabStop = false;
            // 
            // gridPartsOnLayouts
            // 
            this.gridPartsOnLayouts.AllowUserToAddRows = false;
            this.gridPartsOnLayouts.AllowUserToDeleteRows = false;
            this.gridPartsOnLayouts.AllowUserToResizeRows = false;
            this.gridPartsOnLayouts.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridPartsOnLayouts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridPartsOnLayouts, "gridPartsOnLayouts");
            this.gridPartsOnLayouts.MultiSelect = false;
            this.gridPartsOnLayouts.Name = "gridPartsOnLayouts";
            this.gridPartsOnLayouts.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridPartsOnLayouts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridPartsOnLayouts.SelectionChanged += new System.EventHandler(this.gridPartsOnLayouts_SelectionChanged);
            this.gridPartsOnLayouts.Sorted += new System.EventHandler(this.gridPartsOnLayouts_Sorted);
            this.gridPartsOnLayouts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridPartsOnLayouts_MouseUp);
            // 
            // btnShowReport
            // 
            this.btnShowReport.Image = global::RenvoRo.Properties.Resources.report16;
            resources.ApplyResources(this.btnShowReport, "btnShowReport");
            this.btnShowReport.Name = "btnShowReport";
            this.projectFormToolTip.SetToolTip(this.btnShowReport, resources.GetString("btnShowReport.ToolTip"));
            this.btnShowReport.UseVisualStyleBackColor = true;
            this.btnShowReport.Click += new System.EventHandler(this.showReport_Click);
            // 
            // btnExportToCAD
            // 
            resources.ApplyResources(this.btnExportToCAD, "btnExportToCAD");
            this.btnExportToCAD.Name = "btnExportToCAD";
            this.projectFormToolTip.SetToolTip(this.btnExportToCAD, resources.GetString("btnExportToCAD.ToolTip"));
            this.btnExportToCAD.UseVisualStyleBackColor = true;
            this.btnExportToCAD.Click += new System.EventHandler(this.toSELROLIABtn_Click);
            // 
            // btnCalculate
            // 
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.btnCalculate.Name = "btnCalculate";
            this.projectFormToolTip.SetToolTip(this.btnCalculate, resources.GetString("btnCalculate.ToolTip"));
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.calculateBtn_Click);
            // 
            // layoutView
            // 
            this.layoutView.BackColor = System.Drawing.SystemColors.Window;
            this.layoutView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.layoutView.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutView, "layoutView");
            this.layoutView.Name = "layoutView";
            // 
            // mainMenuStrip
            // 
            resources.ApplyResources(this.mainMenuStrip, "mainMenuStrip");
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.projectToolStripMenuItem,
            this.resultsToolStripMenuItem,
            this.toolStripMenuItem1});
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMenuItem,
            this.openMenuItem,
            this.toolStripSeparator4,
            this.saveMenuItem,
            this.saveAsMenuItem,
            this.toDOCsProjectMenuItem,
            this.toolStripSeparator5,
            this.exitMenuItem});
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            resources.ApplyResources(this.projectToolStripMenuItem, "projectToolStripMenuItem");
            this.projectToolStripMenuItem.DropDownOpening += new System.EventHandler(this.projectToolStripMenuItem_DropDownOpening);
            // 
            // newMenuItem
            // 
            this.newMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newLinearTypeItem,
            this.newGuillotineTypeItem,
            this.newFigureTypeItem,
            this.fromProductStructureSeparator,
            this.fromProductStructureMenuItem,
            this.fromDOCsProjectMenuItem});
            resources.ApplyResources(this.newMenuItem, "newMenuItem");
            this.newMenuItem.Name = "newMenuItem";
            // 
            // newLinearTypeItem
            // 
            this.newLinearTypeItem.Image = global::RenvoRo.Properties.Resources.linear_nesting;
            this.newLinearTypeItem.Name = "newLinearTypeItem";
            resources.ApplyResources(this.newLinearTypeItem, "newLinearTypeItem");
            this.newLinearTypeItem.Click += new System.EventHandler(this.newLinearTypeItem_Click);
            // 
            // newGuillotineTypeItem
            // 
            this.newGuillotineTypeItem.Image = global::RenvoRo.Properties.Resources.guillotine_nesting;
            this.newGuillotineTypeItem.Name = "newGuillotineTypeItem";
            resources.ApplyResources(this.newGuillotineTypeItem, "newGuillotineTypeItem");
            this.newGuillotineTypeItem.Click += new System.EventHandler(this.newGuillotineItem_Click);
            // 
            // newFigureTypeItem
            // 
            this.newFigureTypeItem.Image = global::RenvoRo.Properties.Resources.figure_nesting;
            this.newFigureTypeItem.Name = "newFigureTypeItem";
            resources.ApplyResources(this.newFigureTypeItem, "newFigureTypeItem");
            this.newFigureTypeItem.Click += new System.EventHandler(this.newFigureItem_Click);
            // 
            // fromProductStructureSeparator
            // 
            this.fromProductStructureSeparator.Name = "fromProductStructureSeparator";
            resources.ApplyResources(this.fromProductStructureSeparator, "fromProductStructureSeparator");
            // 
            // fromProductStructureMenuItem
            // 
            this.fromProductStructureMenuItem.Image = global::RenvoRo.Properties.Resources.from_product_structure;
            this.fromProductStructureMenuItem.Name = "fromProductStructureMenuItem";
            resources.ApplyResources(this.fromProductStructureMenuItem, "fromProductStructureMenuItem");
            this.fromProductStructureMenuItem.Click += new System.EventHandler(this.fromProductStructureMenuItem_Click);
            // 
            // fromDOCsProjectMenuItem
            // 
            this.fromDOCsProjectMenuItem.Name = "fromDOCsProjectMenuItem";
            resources.ApplyResources(this.fromDOCsProjectMenuItem, "fromDOCsProjectMenuItem");
            this.fromDOCsProjectMenuItem.Click += new System.EventHandler(this.fromDOCsProjectMenuItem_Click);
            // 
            // openMenuItem
            // 
            resources.ApplyResources(this.openMenuItem, "openMenuItem");
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // saveMenuItem
            // 
            resources.ApplyResources(this.saveMenuItem, "saveMenuItem");
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
            // 
            // saveAsMenuItem
            // 
            resources.ApplyResources(this.saveAsMenuItem, "saveAsMenuItem");
            this.saveAsMenuItem.Name = "saveAsMenuItem";
            this.saveAsMenuItem.Click += new System.EventHandler(this.saveAsMenuItem_Click);
            // 
            // toDOCsProjectMenuItem
            // 
            this.toDOCsProjectMenuItem.Name = "toDOCsProjectMenuItem";
            resources.ApplyResources(this.toDOCsProjectMenuItem, "toDOCsProjectMenuItem");
            this.toDOCsProjectMenuItem.Click += new System.EventHandler(this.toDOCsProjectMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // exitMenuItem
            // 
            resources.ApplyResources(this.exitMenuItem, "exitMenuItem");
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // resultsToolStripMenuItem
            // 
            this.resultsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reportsMainMenuItem,
            this.toSelroLiaMainMenuItem,
            this.clearResultMainMenuItem});
            this.resultsToolStripMenuItem.Name = "resultsToolStripMenuItem";
            resources.ApplyResources(this.resultsToolStripMenuItem, "resultsToolStripMenuItem");
            this.resultsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.resultsToolStripMenuItem_DropDownOpening);
            // 
            // reportsMainMenuItem
            // 
            this.reportsMainMenuItem.Image = global::RenvoRo.Properties.Resources.report16;
            this.reportsMainMenuItem.Name = "reportsMainMenuItem";
            resources.ApplyResources(this.reportsMainMenuItem, "reportsMainMenuItem");
            this.reportsMainMenuItem.Click += new System.EventHandler(this.reportsToolStripMenuItem_Click);
            // 
            // toSelroLiaMainMenuItem
            // 
            this.toSelroLiaMainMenuItem.Image = global::RenvoRo.Properties.Resources.export16;
            this.toSelroLiaMainMenuItem.Name = "toSelroLiaMainMenuItem";
            resources.ApplyResources(this.toSelroLiaMainMenuItem, "toSelroLiaMainMenuItem");
            this.toSelroLiaMainMenuItem.Click += new System.EventHandler(this.toSelroLiaMenuItem_Click);
            // 
            // clearResultMainMenuItem
            // 
            this.clearResultMainMenuItem.Image = global::RenvoRo.Properties.Resources.clear_result;
            this.clearResultMainMenuItem.Name = "clearResultMainMenuItem";
            resources.ApplyResources(this.clearResultMainMenuItem, "clearResultMainMenuItem");
            this.clearResultMainMenuItem.Click += new System.EventHandler(this.clearResultMainMenu_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpMenuItem,
            this.aboutMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // helpMenuItem
            // 
            resources.ApplyResources(this.helpMenuItem, "helpMenuItem");
            this.helpMenuItem.Name = "helpMenuItem";
            this.helpMenuItem.Click += new System.EventHandler(this.helpMenuItem_Click);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = "aboutMenuItem";
            resources.ApplyResources(this.aboutMenuItem, "aboutMenuItem");
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // projectFormToolTip
            // 
            this.projectFormToolTip.AutoPopDelay = 5000;
            this.projectFormToolTip.InitialDelay = 200;
            this.projectFormToolTip.ReshowDelay = 100;
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            // 
            // ContentPanel
            // 
            resources.ApplyResources(this.ContentPanel, "ContentPanel");
            // 
            // ProjectForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.toolStripContainer2);
            this.KeyPreview = true;
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "ProjectForm";
            this.Load += new System.EventHandler(this.ProjectForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ProjectForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ProjectForm_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectForm_KeyDown);
            this.toolStripContainer2.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer2.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer2.ContentPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.PerformLayout();
            this.toolStripContainer2.ResumeLayout(false);
            this.toolStripContainer2.PerformLayout();
            this.mainStatusStrip.ResumeLayout(false);
            this.mainStatusStrip.PerformLayout();
            this.TabControl.ResumeLayout(false);
            this.tabParameters.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.projectPropertiesLinear.ResumeLayout(false);
            this.projectPropertiesLinear.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linVisibleWidth)).EndInit();
            this.projectPropertiesGuillotine.ResumeLayout(false);
            this.projectPropertiesGuillotine.PerformLayout();
            this.projectPropertiesFigure.ResumeLayout(false);
            this.projectPropertiesFigure.PerformLayout();
            this.projectFigurePropsPanel.ResumeLayout(false);
            this.projectFigurePropsPanel.PerformLayout();
            this.figAlgorithmSelectionTable.ResumeLayout(false);
            this.figAlgorithmSelectionTable.PerformLayout();
            this.projectFigureGeomPropsTable.ResumeLayout(false);
            this.projectFigureGeomPropsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figClearenceValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.figCollarWidthValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.figRestMinAreaValue)).EndInit();
            this.projectFigureExtraProps.ResumeLayout(false);
            this.projectFigureExtraProps.PerformLayout();
            this.projectFigureLayerProps.ResumeLayout(false);
            this.projectFigureLayerProps.PerformLayout();
            this.figOptimizationGroupBox.ResumeLayout(false);
            this.figOptimizationGroupBox.PerformLayout();
            this.figOptimizationPanel.ResumeLayout(false);
            this.figAnyShapeOptimizationSettingsTable.ResumeLayout(false);
            this.figAnyShapeOptimizationSettingsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figAnyShapeOptimizationUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.figAnyShapeOptimizationTrackBar)).EndInit();
            this.figNestlibOptimizationSettingsTable.ResumeLayout(false);
            this.figNestlibOptimizationSettingsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figNextGenTimeLimitValue)).EndInit();
            this.figOptimizationCommonSettingsTable.ResumeLayout(false);
            this.figOptimizationCommonSettingsTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.figFlexure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.figGlobalAngleStep)).EndInit();
            this.tabParts.ResumeLayout(false);
            this.splitParts.Panel1.ResumeLayout(false);
            this.splitParts.Panel2.ResumeLayout(false);
            this.splitParts.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitParts)).EndInit();
            this.splitParts.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewParts)).EndInit();
            this.partContextMenuStrip.ResumeLayout(false);
            this.tabSheets.ResumeLayout(false);
            this.splitSheets.Panel1.ResumeLayout(false);
            this.splitSheets.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitSheets)).EndInit();
            this.splitSheets.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.sheetsDefectsSplit.Panel1.ResumeLayout(false);
            this.sheetsDefectsSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sheetsDefectsSplit)).EndInit();
            this.sheetsDefectsSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSheets)).EndInit();
            this.sheetContextMenuStrip.ResumeLayout(false);
            this.groupDefects.ResumeLayout(false);
            this.groupDefects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDefects)).EndInit();
            this.dftContextMenuStrip.ResumeLayout(false);
            this.tabScheme.ResumeLayout(false);
            this.splitScheme.Panel1.ResumeLayout(false);
            this.splitScheme.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitScheme)).EndInit();
            this.splitScheme.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.splcTables.Panel1.ResumeLayout(false);
            this.splcTables.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcTables)).EndInit();
            this.splcTables.ResumeLayout(false);
            this.grpMaterials.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridUsedMaterials)).EndInit();
            this.splcSubtables.Panel1.ResumeLayout(false);
            this.splcSubtables.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcSubtables)).EndInit();
            this.splcSubtables.ResumeLayout(false);
            this.grpSheets.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLayouts)).EndInit();
            this.grpParts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridPartsOnLayouts)).EndInit();
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
