namespace RenvoRo
{
    partial class ExportToCadForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToCadForm));
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.UsePartColors = new System.Windows.Forms.CheckBox();
            this.GenerateHatchOnParts = new System.Windows.Forms.CheckBox();
            this.GenerateGroups = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CreateDims = new System.Windows.Forms.CheckBox();
            this.cmbPrototype = new System.Windows.Forms.ComboBox();
            this.GenerateOnOnePage = new System.Windows.Forms.CheckBox();
            this.GenerateCuts = new System.Windows.Forms.CheckBox();
            this.MarkIdenticalParts = new System.Windows.Forms.CheckBox();
            this.ExportBusinessWastes = new System.Windows.Forms.CheckBox();
            this.GenerateHatchOnBusinessWaste = new System.Windows.Forms.CheckBox();
            this.UsePolylines = new System.Windows.Forms.CheckBox();
            this.CheckboxTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.PrototypeTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.ReportSettingsTable = new System.Windows.Forms.TableLayoutPanel();
            this.SaveReportCB = new System.Windows.Forms.CheckBox();
            this.ReportFilepath = new System.Windows.Forms.TextBox();
            this.CreateReportFilepathVariable = new System.Windows.Forms.CheckBox();
            this.mainPanel.SuspendLayout();
            this.PrototypeTablePanel.SuspendLayout();
            this.ReportSettingsTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // OK
            // 
            resources.ApplyResources(this.OK, "OK");
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Name = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Name = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // UsePartColors
            // 
            resources.ApplyResources(this.UsePartColors, "UsePartColors");
            this.UsePartColors.Name = "UsePartColors";
            this.UsePartColors.UseVisualStyleBackColor = true;
            // 
            // GenerateHatchOnParts
            // 
            resources.ApplyResources(this.GenerateHatchOnParts, "GenerateHatchOnParts");
            this.GenerateHatchOnParts.Name = "GenerateHatchOnParts";
            this.GenerateHatchOnParts.UseVisualStyleBackColor = true;
            // 
            // GenerateGroups
            // 
            resources.ApplyResources(this.GenerateGroups, "GenerateGroups");
            this.GenerateGroups.Name = "GenerateGroups";
            this.GenerateGroups.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CreateDims
            // 
            resources.ApplyResources(this.CreateDims, "CreateDims");
            this.CreateDims.Name = "CreateDims";
            this.CreateDims.UseVisualStyleBackColor = true;
            // 
            // cmbPrototype
            // 
            resources.ApplyResources(this.cmbPrototype, "cmbPrototype");
            this.cmbPrototype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrototype.FormattingEnabled = true;
            this.cmbPrototype.Name = "cmbPrototype";
            this.cmbPrototype.SelectedIndexChanged += new System.EventHandler(this.cmbPrototype_SelectedIndexChanged);
            // 
            // GenerateOnOnePage
            // 
            resources.ApplyResources(this.GenerateOnOnePage, "GenerateOnOnePage");
            this.GenerateOnOnePage.Name = "GenerateOnOnePage";
            this.GenerateOnOnePage.UseVisualStyleBackColor = true;
            // 
            // GenerateCuts
            // 
            resources.ApplyResources(this.GenerateCuts, "GenerateCuts");
            this.GenerateCuts.Name = "GenerateCuts";
            this.GenerateCuts.UseVisualStyleBackColor = true;
            // 
            // MarkIdenticalParts
            // 
            resources.ApplyResources(this.MarkIdenticalParts, "MarkIdenticalParts");
            this.MarkIdenticalParts.Name = "MarkIdenticalParts";
            this.MarkIdenticalParts.UseVisualStyleBackColor = true;
            // 
            // ExportBusinessWastes
            // 
            resources.ApplyResources(this.ExportBusinessWastes, "ExportBusinessWastes");
            this.ExportBusinessWastes.Name = "ExportBusinessWastes";
            this.ExportBusinessWastes.UseVisualStyleBackColor = true;
            this.ExportBusinessWastes.CheckedChanged += new System.EventHandler(this.ExportBusinessWastes_CheckedChanged);
            // 
            // GenerateHatchOnBusinessWaste
            // 
            resources.ApplyResources(this.GenerateHatchOnBusinessWaste, "GenerateHatchOnBusinessWaste");
            this.GenerateHatchOnBusinessWaste.Name = "GenerateHatchOnBusinessWaste";
            this.GenerateHatchOnBusinessWaste.UseVisualStyleBackColor = true;
            // 
            // UsePolylines
            // 
            resources.ApplyResources(this.UsePolylines, "UsePolylines");
            this.UsePolylines.Name = "UsePolylines";
            this.CheckboxTooltip.SetToolTip(this.UsePolylines, resources.GetString("UsePolylines.ToolTip"));
            this.UsePolylines.UseVisualStyleBackColor = true;
            // 
            // CheckboxTooltip
            // 
            this.CheckboxTooltip.BackColor = System.Drawing.SystemColors.Control;
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.GenerateGroups);
            this.mainPanel.Controls.Add(this.GenerateHatchOnParts);
            this.mainPanel.Controls.Add(this.UsePartColors);
            this.mainPanel.Controls.Add(this.ExportBusinessWastes);
            this.mainPanel.Controls.Add(this.GenerateHatchOnBusinessWaste);
            this.mainPanel.Controls.Add(this.CreateDims);
            this.mainPanel.Controls.Add(this.GenerateOnOnePage);
            this.mainPanel.Controls.Add(this.GenerateCuts);
            this.mainPanel.Controls.Add(this.MarkIdenticalParts);
            this.mainPanel.Controls.Add(this.UsePolylines);
            this.mainPanel.Controls.Add(this.PrototypeTablePanel);
            this.mainPanel.Controls.Add(this.ReportSettingsTable);
            this.mainPanel.Name = "mainPanel";
            // 
            // PrototypeTablePanel
            // 
            resources.ApplyResources(this.PrototypeTablePanel, "PrototypeTablePanel");
            this.PrototypeTablePanel.Controls.Add(this.label1, 0, 0);
            this.PrototypeTablePanel.Controls.Add(this.cmbPrototype, 1, 0);
            this.PrototypeTablePanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.PrototypeTablePanel.Name = "PrototypeTablePanel";
            // 
            // ReportSettingsTable
            // 
            resources.ApplyResources(this.ReportSettingsTable, "ReportSettingsTable");
            this.ReportSettingsTable.Controls.Add(this.SaveReportCB, 0, 0);
            this.ReportSettingsTable.Controls.Add(this.ReportFilepath, 1, 0);
            this.ReportSettingsTable.Controls.Add(this.CreateReportFilepathVariable, 0, 1);
            this.ReportSettingsTable.Name = "ReportSettingsTable";
            // 
            // SaveReportCB
            // 
            resources.ApplyResources(this.SaveReportCB, "SaveReportCB");
            this.SaveReportCB.Name = "SaveReportCB";
            this.SaveReportCB.UseVisualStyleBackColor = true;
            this.SaveReportCB.CheckedChanged += new System.EventHandler(this.SaveReportCB_CheckedChanged);
            // 
            // ReportFilepath
            // 
            resources.ApplyResources(this.ReportFilepath, "ReportFilepath");
            this.ReportFilepath.Name = "ReportFilepath";
            this.ReportFilepath.TextChanged += new System.EventHandler(this.ReportFilepath_TextChanged);
            // 
            // CreateReportFilepathVariable
            // 
            resources.ApplyResources(this.CreateReportFilepathVariable, "CreateReportFilepathVariable");
            this.ReportSettingsTable.SetColumnSpan(this.CreateReportFilepathVariable, 2);
            this.CreateReportFilepathVariable.Name = "CreateReportFilepathVariable";
            this.CreateReportFilepathVariable.UseVisualStyleBackColor = true;
            // 
            // ExportToCadForm
            // 
            this.AcceptButton = this.OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.Cancel;
            this.ControlBox = false;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportToCadForm";
            this.ShowInTaskbar = false;
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.PrototypeTablePanel.ResumeLayout(false);
            this.PrototypeTablePanel.PerformLayout();
            this.ReportSettingsTable.ResumeLayout(false);
            this.ReportSettingsTable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.CheckBox UsePartColors;
        private System.Windows.Forms.CheckBox GenerateHatchOnParts;
        private System.Windows.Forms.CheckBox GenerateGroups;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox CreateDims;
        private System.Windows.Forms.ComboBox cmbPrototype;
        private System.Windows.Forms.CheckBox GenerateOnOnePage;
        private System.Windows.Forms.CheckBox GenerateCuts;
        private System.Windows.Forms.CheckBox MarkIdenticalParts;
        private System.Windows.Forms.CheckBox ExportBusinessWastes;
        private System.Windows.Forms.CheckBox GenerateHatchOnBusinessWaste;
        private System.Windows.Forms.CheckBox UsePolylines;
        private System.Windows.Forms.ToolTip CheckboxTooltip;
        private System.Windows.Forms.FlowLayoutPanel mainPanel;
        private System.Windows.Forms.TableLayoutPanel PrototypeTablePanel;
        private System.Windows.Forms.TableLayoutPanel ReportSettingsTable;
        private System.Windows.Forms.CheckBox SaveReportCB;
        private System.Windows.Forms.TextBox ReportFilepath;
        private System.Windows.Forms.CheckBox CreateReportFilepathVariable;
    }
}
