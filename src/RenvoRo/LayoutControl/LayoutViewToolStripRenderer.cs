/*
 * Paints tool strips with the professional renderer's square-cornered look, then draws a solid
 * dark system-color outline around each strip's affected bounds.
 */
using System.Windows.Forms;

namespace RenvoRo.LayoutControl
{
    public class LayoutViewToolStripRenderer : ToolStripProfessionalRenderer
    {
        public LayoutViewToolStripRenderer() : base()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBorder(e);
            // The outline is drawn after the base border, so it covers whatever border the base
            // renderer painted.
            ControlPaint.DrawBorder(e.Graphics, e.AffectedBounds, System.Drawing.SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
        }
    }
}
