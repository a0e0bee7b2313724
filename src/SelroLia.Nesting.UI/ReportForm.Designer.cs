namespace SelroLia.Nesting.UI
{
    partial class ReportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridView gridPartsReport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.DataGridView gridSheetsReport;
        private System.Windows.Forms.TabControl tabReport;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabParts;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView gridNestedPartsInstances;
        private System.Windows.Forms.GroupBox grpSheets;
        private System.Windows.Forms.GroupBox grpParts;
        private System.Windows.Forms.TabPage tabRests;
        private System.Windows.Forms.DataGridView gridRests;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox grpNestedPartsInstances;
        private System.Windows.Forms.GroupBox grpUsedSheetsInstances;
        private System.Windows.Forms.DataGridView gridUsedSheetsInstances;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnClose = new System.Windows.Forms.Button();
            this.gridPartsReport = new System.Windows.Forms.DataGridView();
            this.btnExport = new System.Windows.Forms.Button();
            this.gridSheetsReport = new System.Windows.Forms.DataGridView();
            this.tabReport = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpSheets = new System.Windows.Forms.GroupBox();
            this.grpParts = new System.Windows.Forms.GroupBox();
            this.tabParts = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.grpUsedSheetsInstances = new System.Windows.Forms.GroupBox();
            this.gridUsedSheetsInstances = new System.Windows.Forms.DataGridView();
            this.grpNestedPartsInstances = new System.Windows.Forms.GroupBox();
            this.gridNestedPartsInstances = new System.Windows.Forms.DataGridView();
            this.tabRests = new System.Windows.Forms.TabPage();
            this.gridRests = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridPartsReport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSheetsReport)).BeginInit();
            this.tabReport.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpSheets.SuspendLayout();
            this.grpParts.SuspendLayout();
            this.tabParts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.grpUsedSheetsInstances.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridUsedSheetsInstances)).BeginInit();
            this.grpNestedPartsInstances.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridNestedPartsInstances)).BeginInit();
            this.tabRests.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRests)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // gridPartsReport
            // 
            this.gridPartsReport.AllowUserToAddRows = false;
            this.gridPartsReport.AllowUserToDeleteRows = false;
            this.gridPartsReport.AllowUserToResizeRows = false;
            this.gridPartsReport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridPartsReport.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridPartsReport.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridPartsReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridPartsReport, "gridPartsReport");
            this.gridPartsReport.MultiSelect = false;
            this.gridPartsReport.Name = "gridPartsReport";
            this.gridPartsReport.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridPartsReport.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // gridSheetsReport
            // 
            this.gridSheetsReport.AllowUserToAddRows = false;
            this.gridSheetsReport.AllowUserToDeleteRows = false;
            this.gridSheetsReport.AllowUserToResizeRows = false;
            this.gridSheetsReport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridSheetsReport.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridSheetsReport.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridSheetsReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridSheetsReport, "gridSheetsReport");
            this.gridSheetsReport.Name = "gridSheetsReport";
            this.gridSheetsReport.ReadOnly = true;
            this.gridSheetsReport.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridSheetsReport.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // tabReport
            // 
            resources.ApplyResources(this.tabReport, "tabReport");
            this.tabReport.Controls.Add(this.tabGeneral);
            this.tabReport.Controls.Add(this.tabParts);
            this.tabReport.Controls.Add(this.tabRests);
            this.tabReport.Name = "tabReport";
            this.tabReport.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grpSheets);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.grpParts);
            // 
            // grpSheets
            // 
            this.grpSheets.Controls.Add(this.gridSheetsReport);
            resources.ApplyResources(this.grpSheets, "grpSheets");
            this.grpSheets.Name = "grpSheets";
            this.grpSheets.TabStop = false;
            // 
            // grpParts
            // 
            this.grpParts.Controls.Add(this.gridPartsReport);
            resources.ApplyResources(this.grpParts, "grpParts");
            this.grpParts.Name = "grpParts";
            this.grpParts.TabStop = false;
            // 
            // tabParts
            // 
            this.tabParts.Controls.Add(this.splitContainer2);
            resources.ApplyResources(this.tabParts, "tabParts");
            this.tabParts.Name = "tabParts";
            this.tabParts.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.grpUsedSheetsInstances);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.grpNestedPartsInstances);
            // 
            // grpUsedSheetsInstances
            // 
            this.grpUsedSheetsInstances.Controls.Add(this.gridUsedSheetsInstances);
            resources.ApplyResources(this.grpUsedSheetsInstances, "grpUsedSheetsInstances");
            this.grpUsedSheetsInstances.Name = "grpUsedSheetsInstances";
            this.grpUsedSheetsInstances.TabStop = false;
            // 
            // gridUsedSheetsInstances
            // 
            this.gridUsedSheetsInstances.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridUsedSheetsInstances.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridUsedSheetsInstances.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridUsedSheetsInstances, "gridUsedSheetsInstances");
            this.gridUsedSheetsInstances.Name = "gridUsedSheetsInstances";
            this.gridUsedSheetsInstances.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridUsedSheetsInstances.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // grpNestedPartsInstances
            // 
            this.grpNestedPartsInstances.Controls.Add(this.gridNestedPartsInstances);
            resources.ApplyResources(this.grpNestedPartsInstances, "grpNestedPartsInstances");
            this.grpNestedPartsInstances.Name = "grpNestedPartsInstances";
            this.grpNestedPartsInstances.TabStop = false;
            // 
            // gridNestedPartsInstances
            // 
            this.gridNestedPartsInstances.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridNestedPartsInstances.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridNestedPartsInstances.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.gridNestedPartsInstances.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridNestedPartsInstances, "gridNestedPartsInstances");
            this.gridNestedPartsInstances.MultiSelect = false;
            this.gridNestedPartsInstances.Name = "gridNestedPartsInstances";
            this.gridNestedPartsInstances.ReadOnly = true;
            this.gridNestedPartsInstances.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridNestedPartsInstances.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // tabRests
            // 
            this.tabRests.Controls.Add(this.gridRests);
            resources.ApplyResources(this.tabRests, "tabRests");
            this.tabRests.Name = "tabRests";
            this.tabRests.UseVisualStyleBackColor = true;
            // 
            // gridRests
            // 
            this.gridRests.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridRests.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRests.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.gridRests.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.gridRests, "gridRests");
            this.gridRests.Name = "gridRests";
            this.gridRests.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridRests.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ReportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.tabReport);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnClose);
            this.Name = "ReportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.gridPartsReport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSheetsReport)).EndInit();
            this.tabReport.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.grpSheets.ResumeLayout(false);
            this.grpParts.ResumeLayout(false);
            this.tabParts.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.grpUsedSheetsInstances.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridUsedSheetsInstances)).EndInit();
            this.grpNestedPartsInstances.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridNestedPartsInstances)).EndInit();
            this.tabRests.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRests)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
