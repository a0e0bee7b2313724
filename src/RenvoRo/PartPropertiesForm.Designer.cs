namespace RenvoRo
{
    partial class PartPropertiesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartPropertiesForm));
            this.partCount = new System.Windows.Forms.NumericUpDown();
            this.partColorLabel = new System.Windows.Forms.Label();
            this.partStepAngleLabel = new System.Windows.Forms.Label();
            this.partNotation = new System.Windows.Forms.TextBox();
            this.partNotationLabel = new System.Windows.Forms.Label();
            this.partAllowTurn = new System.Windows.Forms.CheckBox();
            this.partName = new System.Windows.Forms.TextBox();
            this.PartNameLabel = new System.Windows.Forms.Label();
            this.partHeight = new System.Windows.Forms.TextBox();
            this.partWidth = new System.Windows.Forms.TextBox();
            this.partHeightLabel = new System.Windows.Forms.Label();
            this.partWidthLabel = new System.Windows.Forms.Label();
            this.PartCountLabel = new System.Windows.Forms.Label();
            this.partExclude = new System.Windows.Forms.CheckBox();
            this.partCountToStockLabel = new System.Windows.Forms.Label();
            this.partCountToStock = new System.Windows.Forms.NumericUpDown();
            this.partInheritAngle = new System.Windows.Forms.CheckBox();
            this.txtPartElementsCount = new System.Windows.Forms.TextBox();
            this.lblPartElementsCount = new System.Windows.Forms.Label();
            this.partColor = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.partStepAngle = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.partPropertiesInfoToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnChangeFilePath = new System.Windows.Forms.Button();
            this.tabProperties = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.panelGeneral = new System.Windows.Forms.FlowLayoutPanel();
            this.partPropsTable = new System.Windows.Forms.TableLayoutPanel();
            this.partMaterialLabel = new System.Windows.Forms.Label();
            this.partMaterial = new System.Windows.Forms.TextBox();
            this.partAllowOverturn = new System.Windows.Forms.CheckBox();
            this.partColorTable = new System.Windows.Forms.TableLayoutPanel();
            this.tabProfile = new System.Windows.Forms.TabPage();
            this.txtPartHatchID = new System.Windows.Forms.TextBox();
            this.lblPartHatchID = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.partFilePath = new System.Windows.Forms.TextBox();
            this.btnUpdatePartProfile = new System.Windows.Forms.Button();
            this.grpSimplification = new System.Windows.Forms.GroupBox();
            this.notRadio = new System.Windows.Forms.RadioButton();
            this.rectRadio = new System.Windows.Forms.RadioButton();
            this.segmentsRadio = new System.Windows.Forms.RadioButton();
            this.arcsRadio = new System.Windows.Forms.RadioButton();
            this.labelPartWidth = new System.Windows.Forms.Label();
            this.partPriorityLabel = new System.Windows.Forms.Label();
            this.partPriority = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.partCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.partCountToStock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.partStepAngle)).BeginInit();
            this.tabProperties.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.panelGeneral.SuspendLayout();
            this.partPropsTable.SuspendLayout();
            this.partColorTable.SuspendLayout();
            this.tabProfile.SuspendLayout();
            this.grpSimplification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.partPriority)).BeginInit();
            this.SuspendLayout();
            // 
            // partCount
            // 
            resources.ApplyResources(this.partCount, "partCount");
            this.partCount.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.partCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.partCount.Name = "partCount";
            this.partCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // partColorLabel
            // 
            resources.ApplyResources(this.partColorLabel, "partColorLabel");
            this.partColorLabel.Name = "partColorLabel";
            // 
            // partStepAngleLabel
            // 
            resources.ApplyResources(this.partStepAngleLabel, "partStepAngleLabel");
            this.partStepAngleLabel.Name = "partStepAngleLabel";
            // 
            // partNotation
            // 
            resources.ApplyResources(this.partNotation, "partNotation");
            this.partPropsTable.SetColumnSpan(this.partNotation, 2);
            this.partNotation.Name = "partNotation";
            // 
            // partNotationLabel
            // 
            resources.ApplyResources(this.partNotationLabel, "partNotationLabel");
            this.partNotationLabel.Name = "partNotationLabel";
            // 
            // partAllowTurn
            // 
            resources.ApplyResources(this.partAllowTurn, "partAllowTurn");
            this.partAllowTurn.Name = "partAllowTurn";
            this.partAllowTurn.UseVisualStyleBackColor = true;
            this.partAllowTurn.CheckedChanged += new System.EventHandler(this.partDisableTurn_CheckedChanged);
            // 
            // partName
            // 
            resources.ApplyResources(this.partName, "partName");
            this.partPropsTable.SetColumnSpan(this.partName, 2);
            this.partName.Name = "partName";
            // 
            // PartNameLabel
            // 
            resources.ApplyResources(this.PartNameLabel, "PartNameLabel");
            this.PartNameLabel.Name = "PartNameLabel";
            // 
            // partHeight
            // 
            resources.ApplyResources(this.partHeight, "partHeight");
            this.partHeight.Name = "partHeight";
            // 
            // partWidth
            // 
            resources.ApplyResources(this.partWidth, "partWidth");
            this.partWidth.Name = "partWidth";
            // 
            // partHeightLabel
            // 
            resources.ApplyResources(this.partHeightLabel, "partHeightLabel");
            this.partHeightLabel.Name = "partHeightLabel";
            // 
            // partWidthLabel
            // 
            resources.ApplyResources(this.partWidthLabel, "partWidthLabel");
            this.partWidthLabel.Name = "partWidthLabel";
            // 
            // PartCountLabel
            // 
            resources.ApplyResources(this.PartCountLabel, "PartCountLabel");
            this.PartCountLabel.Name = "PartCountLabel";
            // 
            // partExclude
            // 
            resources.ApplyResources(this.partExclude, "partExclude");
            this.partExclude.Name = "partExclude";
            this.partExclude.UseVisualStyleBackColor = true;
            // 
            // partCountToStockLabel
            // 
            resources.ApplyResources(this.partCountToStockLabel, "partCountToStockLabel");
            this.partCountToStockLabel.Name = "partCountToStockLabel";
            // 
            // partCountToStock
            // 
            resources.ApplyResources(this.partCountToStock, "partCountToStock");
            this.partCountToStock.Name = "partCountToStock";
            // 
            // partInheritAngle
            // 
            resources.ApplyResources(this.partInheritAngle, "partInheritAngle");
            this.partInheritAngle.Name = "partInheritAngle";
            this.partInheritAngle.UseVisualStyleBackColor = false;
            this.partInheritAngle.CheckedChanged += new System.EventHandler(this.partInheritAngle_CheckedChanged);
            // 
            // txtPartElementsCount
            // 
            resources.ApplyResources(this.txtPartElementsCount, "txtPartElementsCount");
            this.txtPartElementsCount.Name = "txtPartElementsCount";
            this.txtPartElementsCount.ReadOnly = true;
            // 
            // lblPartElementsCount
            // 
            resources.ApplyResources(this.lblPartElementsCount, "lblPartElementsCount");
            this.lblPartElementsCount.Name = "lblPartElementsCount";
            // 
            // partColor
            // 
            resources.ApplyResources(this.partColor, "partColor");
            this.partColor.Name = "partColor";
            this.partColor.UseVisualStyleBackColor = true;
            this.partColor.Click += new System.EventHandler(this.partColor_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // partStepAngle
            // 
            resources.ApplyResources(this.partStepAngle, "partStepAngle");
            this.partStepAngle.DecimalPlaces = 2;
            this.partStepAngle.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            this.partStepAngle.Name = "partStepAngle";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // partPropertiesInfoToolTip
            // 
            this.partPropertiesInfoToolTip.AutoPopDelay = 5000;
            this.partPropertiesInfoToolTip.InitialDelay = 50;
            this.partPropertiesInfoToolTip.ReshowDelay = 100;
            this.partPropertiesInfoToolTip.ShowAlways = true;
            // 
            // btnChangeFilePath
            // 
            resources.ApplyResources(this.btnChangeFilePath, "btnChangeFilePath");
            this.btnChangeFilePath.Name = "btnChangeFilePath";
            this.partPropertiesInfoToolTip.SetToolTip(this.btnChangeFilePath, resources.GetString("btnChangeFilePath.ToolTip"));
            this.btnChangeFilePath.UseVisualStyleBackColor = true;
            this.btnChangeFilePath.Click += new System.EventHandler(this.btnChangeFilePath_Click);
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.tabGeneral);
            this.tabProperties.Controls.Add(this.tabProfile);
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.BackColor = System.Drawing.Color.Transparent;
            this.tabGeneral.Controls.Add(this.panelGeneral);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.UseVisualStyleBackColor = true;
            this.tabGeneral.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tabGeneral_MouseMove);
            // 
            // panelGeneral
            // 
            resources.ApplyResources(this.panelGeneral, "panelGeneral");
            this.panelGeneral.Controls.Add(this.partPropsTable);
            this.panelGeneral.Controls.Add(this.partAllowTurn);
            this.panelGeneral.Controls.Add(this.partAllowOverturn);
            this.panelGeneral.Controls.Add(this.partInheritAngle);
            this.panelGeneral.Controls.Add(this.partExclude);
            this.panelGeneral.Controls.Add(this.partColorTable);
            this.panelGeneral.Name = "panelGeneral";
            // 
            // partPropsTable
            // 
            resources.ApplyResources(this.partPropsTable, "partPropsTable");
            this.partPropsTable.Controls.Add(this.PartNameLabel, 0, 0);
            this.partPropsTable.Controls.Add(this.partName, 1, 0);
            this.partPropsTable.Controls.Add(this.partNotationLabel, 0, 1);
            this.partPropsTable.Controls.Add(this.partNotation, 1, 1);
            this.partPropsTable.Controls.Add(this.partMaterialLabel, 0, 2);
            this.partPropsTable.Controls.Add(this.partMaterial, 1, 2);
            this.partPropsTable.Controls.Add(this.partHeightLabel, 0, 3);
            this.partPropsTable.Controls.Add(this.partHeight, 2, 3);
            this.partPropsTable.Controls.Add(this.partWidthLabel, 0, 4);
            this.partPropsTable.Controls.Add(this.partWidth, 2, 4);
            this.partPropsTable.Controls.Add(this.PartCountLabel, 0, 5);
            this.partPropsTable.Controls.Add(this.partCount, 2, 5);
            this.partPropsTable.Controls.Add(this.partCountToStockLabel, 0, 6);
            this.partPropsTable.Controls.Add(this.partCountToStock, 2, 6);
            this.partPropsTable.Controls.Add(this.partStepAngleLabel, 0, 7);
            this.partPropsTable.Controls.Add(this.partStepAngle, 2, 7);
            this.partPropsTable.Controls.Add(this.partPriorityLabel, 0, 8);
            this.partPropsTable.Controls.Add(this.partPriority, 2, 8);
            this.partPropsTable.Name = "partPropsTable";
            // 
            // partMaterialLabel
            // 
            resources.ApplyResources(this.partMaterialLabel, "partMaterialLabel");
            this.partMaterialLabel.Name = "partMaterialLabel";
            // 
            // partMaterial
            // 
            this.partPropsTable.SetColumnSpan(this.partMaterial, 2);
            resources.ApplyResources(this.partMaterial, "partMaterial");
            this.partMaterial.Name = "partMaterial";
            // 
            // partAllowOverturn
            // 
            resources.ApplyResources(this.partAllowOverturn, "partAllowOverturn");
            this.partAllowOverturn.Name = "partAllowOverturn";
            this.partAllowOverturn.UseVisualStyleBackColor = true;
            // 
            // partColorTable
            // 
            resources.ApplyResources(this.partColorTable, "partColorTable");
            this.partColorTable.Controls.Add(this.partColorLabel, 0, 0);
            this.partColorTable.Controls.Add(this.partColor, 1, 0);
            this.partColorTable.Name = "partColorTable";
            // 
            // tabProfile
            // 
            this.tabProfile.BackColor = System.Drawing.Color.Transparent;
            this.tabProfile.Controls.Add(this.btnChangeFilePath);
            this.tabProfile.Controls.Add(this.txtPartHatchID);
            this.tabProfile.Controls.Add(this.lblPartHatchID);
            this.tabProfile.Controls.Add(this.label3);
            this.tabProfile.Controls.Add(this.partFilePath);
            this.tabProfile.Controls.Add(this.btnUpdatePartProfile);
            this.tabProfile.Controls.Add(this.grpSimplification);
            this.tabProfile.Controls.Add(this.txtPartElementsCount);
            this.tabProfile.Controls.Add(this.lblPartElementsCount);
            resources.ApplyResources(this.tabProfile, "tabProfile");
            this.tabProfile.Name = "tabProfile";
            this.tabProfile.UseVisualStyleBackColor = true;
            // 
            // txtPartHatchID
            // 
            resources.ApplyResources(this.txtPartHatchID, "txtPartHatchID");
            this.txtPartHatchID.Name = "txtPartHatchID";
            this.txtPartHatchID.ReadOnly = true;
            // 
            // lblPartHatchID
            // 
            resources.ApplyResources(this.lblPartHatchID, "lblPartHatchID");
            this.lblPartHatchID.Name = "lblPartHatchID";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // partFilePath
            // 
            resources.ApplyResources(this.partFilePath, "partFilePath");
            this.partFilePath.Name = "partFilePath";
            this.partFilePath.ReadOnly = true;
            this.partFilePath.TabStop = false;
            // 
            // btnUpdatePartProfile
            // 
            resources.ApplyResources(this.btnUpdatePartProfile, "btnUpdatePartProfile");
            this.btnUpdatePartProfile.Name = "btnUpdatePartProfile";
            this.btnUpdatePartProfile.UseVisualStyleBackColor = true;
            this.btnUpdatePartProfile.Click += new System.EventHandler(this.UpdatePartProfile_Click);
            // 
            // grpSimplification
            // 
            this.grpSimplification.Controls.Add(this.notRadio);
            this.grpSimplification.Controls.Add(this.rectRadio);
            this.grpSimplification.Controls.Add(this.segmentsRadio);
            this.grpSimplification.Controls.Add(this.arcsRadio);
            resources.ApplyResources(this.grpSimplification, "grpSimplification");
            this.grpSimplification.Name = "grpSimplification";
            this.grpSimplification.TabStop = false;
            // 
            // notRadio
            // 
            resources.ApplyResources(this.notRadio, "notRadio");
            this.notRadio.Name = "notRadio";
            this.notRadio.UseVisualStyleBackColor = true;
            this.notRadio.CheckedChanged += new System.EventHandler(this.notRadio_CheckedChanged);
            // 
            // rectRadio
            // 
            resources.ApplyResources(this.rectRadio, "rectRadio");
            this.rectRadio.Name = "rectRadio";
            this.rectRadio.UseVisualStyleBackColor = true;
            this.rectRadio.CheckedChanged += new System.EventHandler(this.rectRadio_CheckedChanged);
            // 
            // segmentsRadio
            // 
            resources.ApplyResources(this.segmentsRadio, "segmentsRadio");
            this.segmentsRadio.Name = "segmentsRadio";
            this.segmentsRadio.UseVisualStyleBackColor = true;
            this.segmentsRadio.CheckedChanged += new System.EventHandler(this.segmentsRadio_CheckedChanged);
            // 
            // arcsRadio
            // 
            resources.ApplyResources(this.arcsRadio, "arcsRadio");
            this.arcsRadio.Name = "arcsRadio";
            this.arcsRadio.UseVisualStyleBackColor = true;
            this.arcsRadio.CheckedChanged += new System.EventHandler(this.arcsRadio_CheckedChanged);
            // 
            // labelPartWidth
            // 
            resources.ApplyResources(this.labelPartWidth, "labelPartWidth");
            this.labelPartWidth.Name = "labelPartWidth";
            // 
            // partPriorityLabel
            // 
            resources.ApplyResources(this.partPriorityLabel, "partPriorityLabel");
            this.partPriorityLabel.Name = "partPriorityLabel";
            // 
            // partPriority
            // 
            resources.ApplyResources(this.partPriority, "partPriority");
            this.partPriority.Name = "partPriority";
            // 
            // PartPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.tabProperties);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PartPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.partCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.partCountToStock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.partStepAngle)).EndInit();
            this.tabProperties.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.panelGeneral.ResumeLayout(false);
            this.panelGeneral.PerformLayout();
            this.partPropsTable.ResumeLayout(false);
            this.partPropsTable.PerformLayout();
            this.partColorTable.ResumeLayout(false);
            this.partColorTable.PerformLayout();
            this.tabProfile.ResumeLayout(false);
            this.tabProfile.PerformLayout();
            this.grpSimplification.ResumeLayout(false);
            this.grpSimplification.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.partPriority)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.NumericUpDown partCount;
        private System.Windows.Forms.Label partColorLabel;
        private System.Windows.Forms.Label partStepAngleLabel;
        private System.Windows.Forms.TextBox partNotation;
        private System.Windows.Forms.Label partNotationLabel;
        private System.Windows.Forms.CheckBox partAllowTurn;
        private System.Windows.Forms.TextBox partName;
        private System.Windows.Forms.Label PartNameLabel;
        private System.Windows.Forms.TextBox partHeight;
        private System.Windows.Forms.TextBox partWidth;
        private System.Windows.Forms.Label partHeightLabel;
        private System.Windows.Forms.Label partWidthLabel;
        private System.Windows.Forms.Label PartCountLabel;
        private System.Windows.Forms.CheckBox partExclude;
        private System.Windows.Forms.Label partCountToStockLabel;
        private System.Windows.Forms.NumericUpDown partCountToStock;
        private System.Windows.Forms.NumericUpDown partStepAngle;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ToolTip partPropertiesInfoToolTip;
        private System.Windows.Forms.Button partColor;
        private System.Windows.Forms.TextBox txtPartElementsCount;
        private System.Windows.Forms.Label lblPartElementsCount;
        private System.Windows.Forms.CheckBox partInheritAngle;
        private System.Windows.Forms.TabControl tabProperties;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabProfile;
        private System.Windows.Forms.RadioButton rectRadio;
        private System.Windows.Forms.RadioButton arcsRadio;
        private System.Windows.Forms.RadioButton segmentsRadio;
        private System.Windows.Forms.RadioButton notRadio;
        private System.Windows.Forms.GroupBox grpSimplification;
        private System.Windows.Forms.TextBox txtPartHatchID;
        private System.Windows.Forms.Label lblPartHatchID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox partFilePath;
        private System.Windows.Forms.Button btnUpdatePartProfile;
        private System.Windows.Forms.CheckBox partAllowOverturn;
        private System.Windows.Forms.Label partMaterialLabel;
        private System.Windows.Forms.TextBox partMaterial;
        private System.Windows.Forms.Button btnChangeFilePath;
        private System.Windows.Forms.TableLayoutPanel partPropsTable;
        private System.Windows.Forms.Label labelPartWidth;
        private System.Windows.Forms.FlowLayoutPanel panelGeneral;
        private System.Windows.Forms.TableLayoutPanel partColorTable;
        private System.Windows.Forms.Label partPriorityLabel;
        private System.Windows.Forms.NumericUpDown partPriority;
    }
}
