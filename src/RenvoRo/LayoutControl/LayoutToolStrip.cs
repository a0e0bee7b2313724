/*
 * Docks a strip of three toggle buttons at the top of the given layout view and re-raises each
 * button's checked change as a public event. Callers read the states through the Is...Checked
 * methods. When the project changes they call UpdateButtonsStatus, which shows "Show cuts" only
 * for non-figure projects and "Cut rests" only for figure ones.
 */
using System;
using System.Windows.Forms;
using SelroLia.Nesting.Data;

namespace RenvoRo.LayoutControl
{
    /// <summary>
    /// Display switches on top of the layout view. Cuts exist in guillotine and linear layouts;
    /// rests can be cut only in figure layouts.
    /// </summary>
    public class LayoutToolStrip : ToolStrip
    {
        /// <summary>
        /// CheckOnClick makes each click flip Checked, which raises CheckedChanged and so the
        /// matching public event below.
        /// </summary>
        private readonly ToolStripButton _showCuts = new ToolStripButton("Show cuts") { CheckOnClick = true };
        private readonly ToolStripButton _showRests = new ToolStripButton("Show rests") { CheckOnClick = true };
        private readonly ToolStripButton _cutRests = new ToolStripButton("Cut rests") { CheckOnClick = true };

        public event EventHandler OnShowCutsCheckedEvent;
        public event EventHandler OnShowRestsCheckedEvent;
        public event EventHandler OnCutRestsCheckedEvent;

        public LayoutToolStrip(LayoutView parent)
        {
            Dock = DockStyle.Top;
            GripStyle = ToolStripGripStyle.Hidden;
            Renderer = new LayoutViewToolStripRenderer();
            Items.AddRange(new ToolStripItem[] { _showCuts, _showRests, _cutRests });
            // The original event args are forwarded but the sender becomes the strip, so
            // subscribers get this strip rather than the inner button.
            _showCuts.CheckedChanged += (s, e) => OnShowCutsCheckedEvent?.Invoke(this, e);
            _showRests.CheckedChanged += (s, e) => OnShowRestsCheckedEvent?.Invoke(this, e);
            _cutRests.CheckedChanged += (s, e) => OnCutRestsCheckedEvent?.Invoke(this, e);
            // The strip adds itself to the parent's controls, so the caller must not add it again.
            parent.Controls.Add(this);
        }

        public bool IsShowCutsChecked() => _showCuts.Checked;

        public bool IsShowRestsChecked() => _showRests.Checked;

        public bool IsCutRestsChecked() => _cutRests.Checked;

        public void UpdateButtonsStatus(Project project)
        {
            bool figure = project.IsFigureType();
            _showCuts.Visible = !figure;
            _cutRests.Visible = figure;
            // Clearing "Cut rests" while hiding it keeps a check left from a figure project from
            // staying on in another layout type.
            if (!figure)
                UncheckCutRests();
        }

        public void UncheckCutRests()
        {
            // OnCutRestsCheckedEvent fires only if the button was checked, because CheckedChanged
            // is raised only on an actual change.
            _cutRests.Checked = false;
        }

        /// <summary>
        /// Turns rest display on (raising its event), e.g. while rests are being cut.
        /// </summary>
        public void ShowRestsCheck()
        {
            // If rests are already shown, no event is raised.
            _showRests.Checked = true;
        }
    }
}
