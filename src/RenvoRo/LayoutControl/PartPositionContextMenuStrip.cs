/*
 * Shows a one-item context menu that recolors the part under the cursor in a layout view. On
 * opening, it records the mouse position and asks the view for the part position there, cancelling
 * the menu when none or no part is found. Clicking looks the part up again at that stored
 * position, shows a color dialog seeded with the part's color, and hands any confirmed color to
 * the view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelroLia.Nesting.Data;

using RenvoRo.Properties;

namespace RenvoRo.LayoutControl {
    public class PartPositionContextMenuStrip : ContextMenuStrip {
        private readonly LayoutView _lv;
        private System.Drawing.Point _cursorLocation;

        public PartPositionContextMenuStrip(LayoutView lv) {
            if (lv == null) {
                throw new ArgumentNullException("Parent layout view must not be null.");
            }

            _lv = lv;

            Items.Add(Resources.Str_ChangePartColor + "...", null, OnChangeColorClick);
            Opening += OnOpening;
        }

        private void OnOpening(object sender, CancelEventArgs e) {
            // Captured at opening because by click time the mouse sits over the menu item, not the
            // part.
            _cursorLocation = MousePosition;

            PartPosition pp = _lv.GetPartPositionUnderCursor(_cursorLocation);

            if (pp != null &&
                pp.Part != null) {
                if (String.IsNullOrWhiteSpace(pp.Part.Name)) {
                    // Text is reset on every opening so a name from an earlier part does not
                    // linger.
                    Items[0].Text = Resources.Str_ChangePartColor + "...";
                } else {
                    Items[0].Text = String.Format(Resources.Str_ChangePartColor + " [{0}]...", pp.Part.Name);
                }
            } else {
                e.Cancel = true;
            }
        }

        private void OnChangeColorClick(object sender, EventArgs e) {
            PartPosition pp = _lv.GetPartPositionUnderCursor(_cursorLocation);

            if (pp != null &&
                pp.Part != null) {
                PartDefinition part = pp.Part;
                
                using (ColorDialog colorDialog = new ColorDialog()) {
                    colorDialog.AllowFullOpen = true;
                    colorDialog.SolidColorOnly = true;
                    colorDialog.Color = part.Color.GetSystemColor();

                    // A cancelled dialog leaves the part's color unchanged.
                    if (colorDialog.ShowDialog() == DialogResult.OK) {
                        _lv.UpdatePartColor(pp.Part, colorDialog.Color);
                    }
                }

            }
        }
    }
}
