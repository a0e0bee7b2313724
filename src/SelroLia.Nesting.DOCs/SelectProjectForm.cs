/*
 * A modal chooser. Initialize fills the list from a DOCs reference, and selecting a project
 * enables OK. OK or a double-click on a project closes the form with DialogResult.OK, after which
 * SelectedProject gives the choice.
 */
using System.Linq;
using System.Windows.Forms;
using SelroLia.DOCs.Model.References.Nesting;

namespace SelroLia.Nesting.DOCs
{
    /// <summary>
    /// Lists the nesting projects on the DOCs server; OK is enabled once one is selected.
    /// </summary>
    public class SelectProjectForm : Form
    {
        private readonly ListBox _projectsList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        /// <summary>
        /// Starts disabled because nothing is selected until the list's SelectedIndexChanged fires.
        /// </summary>
        private readonly Button _okButton = new Button { Text = "ОК", DialogResult = DialogResult.OK, Enabled = false };
        private readonly Button _cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };

        public SelectProjectForm()
        {
            Text = "Выбор проекта раскроя";
            ClientSize = new System.Drawing.Size(360, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // With right-to-left flow, Cancel, the first button added, sits at the right edge.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);
            // The filled list is added before the bottom panel so that it takes only the space the
            // panel leaves.
            Controls.Add(_projectsList);
            Controls.Add(buttons);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;

            _projectsList.SelectedIndexChanged += (s, e) => _okButton.Enabled = SelectedProject != null;
            _projectsList.DoubleClick += (s, e) =>
            {
                if (SelectedProject != null)
                    DialogResult = DialogResult.OK;
            };
        }

        public NestingProjectObject SelectedProject => _projectsList.SelectedItem as NestingProjectObject;

        public void Initialize(NestingProjectsReference reference)
        {
            _projectsList.Items.Clear();
            // Only NestingProjectObject items are kept, sorted by name, so the cast in
            // SelectedProject succeeds for any selected item.
            _projectsList.Items.AddRange(reference.Objects.OfType<NestingProjectObject>().OrderBy(p => p.Name).ToArray());
        }
    }
}
