/*
 * Draws the given parts side by side, scaled to fit the control, as hatched shapes in each part's
 * colour. ShowParts, ShowPart and Reset replace the list, then Arrange lays out each part's
 * outline with PreviewTools for the client's aspect ratio. It stores the placements and the model
 * area to show, then invalidates. OnPaint maps that area onto the control and draws every placed
 * part shifted into place. A resize, a change of LinearPartWidth or ShowSimplified, or an outside
 * edit of a shown part runs Arrange again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Preview of the selected parts, side by side. Linear parts are drawn as bars LinearPartWidth
    /// high.
    /// </summary>
    public class PartControl : UserControl
    {
        /// <summary>
        /// Never holds null; ShowParts filters nulls out.
        /// </summary>
        private List<PartDefinition> _parts = new List<PartDefinition>();
        /// <summary>
        /// Pairs each part that has an outline with its model left-bottom position; rebuilt by
        /// every Arrange.
        /// </summary>
        private List<PartDefinitionPlacement> _placements = new List<PartDefinitionPlacement>();
        /// <summary>
        /// Null when nothing could be arranged, which makes OnPaint draw nothing.
        /// </summary>
        private Rect _viewRect;
        private double _linearPartWidth = 10;
        private bool _showSimplified;

        public PartControl()
        {
            // Double buffering avoids flicker; ResizeRedraw repaints the whole client after a
            // resize.
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public double LinearPartWidth
        {
            get { return _linearPartWidth; }
            set { _linearPartWidth = value; Arrange(); }
        }

        /// <summary>
        /// Unlike LinearPartWidth, PartBorderWidth and RelativeMargin do not rearrange; a new
        /// margin applies at the next Arrange.
        /// </summary>
        public float PartBorderWidth { get; set; } = 1;

        public double RelativeMargin { get; set; }

        /// <summary>
        /// Show the calculation (simplified) profile instead of the drawn one.
        /// </summary>
        public bool ShowSimplified
        {
            get { return _showSimplified; }
            set { _showSimplified = value; Arrange(); }
        }

        public void ShowPart(PartDefinition part)
        {
            ShowParts(new[] { part });
        }

        public void ShowParts(IEnumerable<PartDefinition> parts)
        {
            // ToList takes a copy, so later changes to the caller's sequence do not change what is
            // shown.
            _parts = parts == null ? new List<PartDefinition>() : parts.Where(p => p != null).ToList();
            Arrange();
        }

        public void Reset()
        {
            ShowParts(null);
        }

        public void OnPartDefinitionChangedExternally(object sender, Project.PartDefinitionChangedArgs e)
        {
            // Only edits of a part currently shown cause a rearrangement.
            if (_parts.Any(p => p.ID == e.AffectedPartDefinitionID))
                Arrange();
        }

        private Profile GetProfile(PartDefinition part)
        {
            // If the chosen profile is null the other one is used; the result is null only when
            // the part has neither.
            return (_showSimplified ? part.GetCalculationProfile() : part.GetOriginalProfile())
                ?? part.GetCalculationProfile() ?? part.GetOriginalProfile();
        }

        /// <summary>
        /// Model outline of the part as shown: the bar of a linear part, else the profile's box.
        /// </summary>
        private Rect GetShownRect(PartDefinition part)
        {
            if (part.IsLinearPart)
                return new Rect(part.GetLinearPartSize(), _linearPartWidth);
            var profile = GetProfile(part);
            return profile == null ? null : profile.GetBoundingRectangle();
        }

        private void Arrange()
        {
            _placements.Clear();
            _viewRect = null;
            // Parts without an outline are dropped first, so shown and the origins returned by
            // Arrange line up index by index for Zip.
            var shown = _parts.Where(p => GetShownRect(p) != null).ToList();
            var arranged = PreviewTools.Arrange(shown.Select(GetShownRect).ToList(), RelativeMargin, ClientSize);
            // Arrange returns null for an empty list or a client area with no width or height;
            // placements and view then stay empty.
            if (arranged != null)
            {
                _placements = shown.Zip(arranged.Item1, (p, o) => new PartDefinitionPlacement(p, o)).ToList();
                _viewRect = arranged.Item2;
            }
            Invalidate();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            Arrange();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var painter = PreviewTools.BeginPaint(e.Graphics, _viewRect, ClientSize);
            // No painter means there is no view area or transform, so nothing is drawn.
            if (painter == null)
                return;

            foreach (var placement in _placements)
            {
                var part = placement.Part;
                var rect = GetShownRect(part);
                if (rect == null)
                    continue;
                // A part without a colour is drawn in black.
                var color = part.Color == null ? Color.Black : part.Color.GetSystemColor();
                using (var brush = new HatchBrush(HatchStyle.LightUpwardDiagonal, color, Color.Transparent))
                    PreviewTools.DrawShifted(e.Graphics, placement.LeftBottomPosition - rect.LeftBottom, () =>
                    {
                        if (part.IsLinearPart)
                        {
                            painter.FillRect(rect, brush);
                            painter.DrawRectWithUnscaledBorder(rect, color, PartBorderWidth);
                        }
                        else
                            painter.DrawProfile(GetProfile(part), color, brush, PartBorderWidth);
                    });
            }
        }
    }
}
