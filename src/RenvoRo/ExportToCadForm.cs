/*
 * Lets the user edit CAD export options. The constructor copies an ExportSettings into checkboxes,
 * a prototype list and an optional report path, then sets _initialized so the change handlers
 * start reacting. The handlers enable or clear dependent controls, open a save dialog when a
 * report is requested, and recolor the path as it is checked. OK_Click builds a new ExportSettings
 * and keeps the prototype index in a static field, and GetExportSettings returns a copy of those
 * settings once the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RenvoRo
{
    using System.Drawing;
    using System.Linq;
    using SelroLia.Nesting.Data;

    public partial class ExportToCadForm : Form
    {
        /// <summary>
        /// Throws if settings is null; prototypes may be null or empty, which leaves only the
        /// active-document entry.
        /// </summary>
        public ExportToCadForm(ExportSettings settings, ProjectNestingType projectType, List<string> prototypes)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            InitializeComponent();

            this.UsePartColors.Checked = settings.UsePartColors;
            this.GenerateHatchOnParts.Checked = settings.CreateHatches;
            this.GenerateHatchOnBusinessWaste.Checked = settings.CreateHatchesOnBusinessWastes;
            this.GenerateGroups.Checked = settings.CreateGroups;
            this.CreateDims.Checked = settings.CreateDims;
            this.GenerateOnOnePage.Checked = settings.GenerateOnOnePage;
            this.GenerateCuts.Checked = settings.CreateGuillotineCuts;
            this.MarkIdenticalParts.Checked = settings.MarkIdenticalParts;
            this.ExportBusinessWastes.Checked = settings.ExportBusinessWastes;
            this.UsePolylines.Checked = settings.UsePolylines;

            // Index 0 is always the active-document entry, so prototype names start at index 1 and
            // later checks compare SelectedIndex with 0.
            this.cmbPrototype.Items.Add(Properties.Resources.Str_ActiveDocument);
            // Outside guillotine projects both options are forced off and locked over the saved
            // settings, so OK_Click passes false for them.
            if (projectType != ProjectNestingType.GuillotineCutting)
            {
                this.GenerateCuts.Checked = false;
                this.GenerateCuts.Enabled = false;
                this.MarkIdenticalParts.Checked = false;
                this.MarkIdenticalParts.Enabled = false;
            }

            if (prototypes != null && prototypes.Count > 0)
            {
                foreach (string item in prototypes)
                {
                    this.cmbPrototype.Items.Add(item);
                }
            }

            // The field is static, so the choice accepted with the last OK comes back the next
            // time the dialog opens, if that entry still exists.
            this.cmbPrototype.SelectedIndex = _prototypeIndex < this.cmbPrototype.Items.Count ? _prototypeIndex : 0;

            // A non-null saved path means a report was wanted; setting Text here already runs
            // ReportFilepath_TextChanged, which has no _initialized check and sets OK.Enabled.
            SaveReportCB.Checked = settings.ReportFilepath != null;
            if (SaveReportCB.Checked)
            {
                ReportFilepath.Text = settings.ReportFilepath;
                ReportFilepath.Enabled = true;
            }
            // The variable option needs both a report and a real prototype; otherwise the saved
            // preference is dropped.
            CreateReportFilepathVariable.Enabled = SaveReportCB.Checked && cmbPrototype.SelectedIndex != 0;
            CreateReportFilepathVariable.Checked = CreateReportFilepathVariable.Enabled && settings.CreateReportFilepathVariable;

            _initialized = true;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            _prototypeIndex = cmbPrototype.SelectedIndex;
            // Business-waste hatching counts only while its box is enabled. Index 0 gives true for
            // the active-document flag and an empty prototype name, and an unchecked report gives
            // a null path, which the constructor reads back as no report.
            _newSettings = new ExportSettings(UsePartColors.Checked, GenerateHatchOnParts.Checked, GenerateHatchOnBusinessWaste.Enabled && GenerateHatchOnBusinessWaste.Checked,
                GenerateGroups.Checked, CreateDims.Checked, GenerateCuts.Checked,
                _prototypeIndex == 0, false, GenerateOnOnePage.Checked,
                (_prototypeIndex == 0) ? "" : cmbPrototype.SelectedItem as string,
                MarkIdenticalParts.Checked, ExportBusinessWastes.Checked, UsePolylines.Checked,
                SaveReportCB.Checked ? ReportFilepath.Text : null, CreateReportFilepathVariable.Checked);
            Close();
        }

        public ExportSettings GetExportSettings()
        {
            // _newSettings is assigned only in OK_Click, so this is read after the dialog returns
            // OK.
            return new ExportSettings(_newSettings);
        }

        private void ExportBusinessWastes_CheckedChanged(object sender, EventArgs e)
        {
            // The constructor's Checked assignments raise these events, and the flag keeps the
            // handlers idle until setup ends.
            if (!_initialized)
            {
                return;
            }

            GenerateHatchOnBusinessWaste.Enabled = ExportBusinessWastes.Checked;
        }

        private void SaveReportCB_CheckedChanged(object sender, EventArgs e)
        {
            // Without this check, the constructor's SaveReportCB.Checked assignment would open the
            // save dialog.
            if (!_initialized)
            {
                return;
            }

            var dialog = new SaveFileDialog();
            dialog.Filter = Properties.Resources.Str_ReportFile + "(*.xml)|*.xml";
            if (SaveReportCB.Checked)
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ReportFilepath.Text = dialog.FileName;
                    ReportFilepath.Enabled = true;
                    CreateReportFilepathVariable.Enabled = cmbPrototype.SelectedIndex != 0;
                }
                else
                {
                    // Cancelling unchecks the box, which re-enters this handler and runs the else
                    // branch.
                    SaveReportCB.Checked = false;
                }
            }
            else
            {
                ReportFilepath.Enabled = false;
                ReportFilepath.Text = string.Empty;
                CreateReportFilepathVariable.Enabled = false;
                CreateReportFilepathVariable.Checked = false;
                // Clearing the text runs ReportFilepath_TextChanged, which rates an empty path
                // Invalid and disables OK, so OK is enabled again here.
                OK.Enabled = true;
            }
        }
        private void cmbPrototype_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initialized)
            {
                return;
            }

            CreateReportFilepathVariable.Enabled = cmbPrototype.SelectedIndex != 0 && SaveReportCB.Checked;
            if (!CreateReportFilepathVariable.Enabled)
            {
                CreateReportFilepathVariable.Checked = false;
            }
        }

        private void ReportFilepath_TextChanged(object sender, EventArgs e)
        {
            var result = CheckFilepath(ReportFilepath.Text);

            switch (result)
            {
                case FilepathCheckResult.Valid:
                    ReportFilepath.ForeColor = Color.Black;
                    break;
                case FilepathCheckResult.Exists:
                    ReportFilepath.ForeColor = Color.DarkCyan;
                    break;
                case FilepathCheckResult.Invalid:
                    ReportFilepath.ForeColor = Color.DarkRed;
                    break;
                default:
                    break;
            }

            // Only an Invalid path blocks OK; an existing file shows in DarkCyan but is still
            // accepted.
            OK.Enabled = result != FilepathCheckResult.Invalid;
        }
        /// <summary>
        /// After the empty test every check reads ReportFilepath.Text. For C:\out\r.xml the
        /// directory is C:\out (6 characters), so skipping 7 leaves r.xml as the file name.
        /// </summary>
        private FilepathCheckResult CheckFilepath(string filepath)
        {
            if (string.IsNullOrEmpty(filepath))
            {
                return FilepathCheckResult.Invalid;
            }

            // An existing file returns here, before any character checks.
            if (File.Exists(ReportFilepath.Text))
            {
                return FilepathCheckResult.Exists;
            }

            if (ReportFilepath.Text.Any(ch => Path.GetInvalidPathChars().Contains(ch)))
            {
                return FilepathCheckResult.Invalid;
            }

            var directory = Path.GetDirectoryName(ReportFilepath.Text);
            var hasValidDirectory = !string.IsNullOrEmpty(ReportFilepath.Text)
                                    && System.IO.Directory.Exists(Path.GetDirectoryName(ReportFilepath.Text));

            var hasValidFileName = false;
            if (hasValidDirectory)
            {
                var filename = ReportFilepath.Text.Skip(directory.Count() + 1);
                hasValidFileName = filename.Count() > 0
                                   && !filename.Any(ch => Path.GetInvalidFileNameChars().Contains(ch));
            }

            var hasInvalidChars = ReportFilepath.Text.Any(ch => Path.GetInvalidPathChars().Contains(ch));
            var rootDirectory = Path.GetPathRoot(ReportFilepath.Text);
            // Requiring the directory to differ from the root rejects files placed directly in a
            // root: C:\r.xml yields C:\ for both, so it is Invalid.
            if (hasValidDirectory && hasValidFileName
                && !hasInvalidChars
                && rootDirectory != directory)
            {
                return FilepathCheckResult.Valid;
            }

            return FilepathCheckResult.Invalid;
        }

        private enum FilepathCheckResult { Valid, Invalid, Exists }
        private ExportSettings _newSettings;

        private bool _initialized;
        private static int _prototypeIndex;
    }
}
