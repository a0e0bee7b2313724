/*
 * Paints a column header that can show a check-box glyph before its caption. Once SetState has
 * given a state, Paint has the base draw everything except the content foreground, then draws the
 * glyph and the caption itself. SetState repaints only on a real change, and Clone carries the
 * state into copies.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace SelroLia.Nesting.UI
{
    /// <summary>
    /// Column header with a check box before its text, showing the combined state of the column set
    /// through SetState. No box is drawn until a state has been set.
    /// </summary>
    public class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        private CheckBoxState? _state;

        public void SetState(CheckBoxState state)
        {
            // Returning on an unchanged state spares a repaint when callers set it on every edit.
            if (_state == state)
                return;
            _state = state;
            // A cell that is not yet in a grid column keeps the state until its first paint.
            if (DataGridView != null && ColumnIndex >= 0)
                DataGridView.InvalidateCell(this);
        }

        public override object Clone()
        {
            var res = (DatagridViewCheckBoxHeaderCell)base.Clone();
            // The base clone has this runtime type but does not know this subclass field, so the
            // field is copied here.
            res._state = _state;
            return res;
        }

        protected override void Paint(System.Drawing.Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (_state == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                    errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // The text is drawn here, after the box, since not every runtime honours the padding.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            // If the caller did not ask for the content foreground, neither the box nor the
            // caption is drawn.
            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0)
                return;

            var box = CheckBoxRenderer.GetGlyphSize(graphics, _state.Value);
            // Example: cell left 100, no padding and a 13-pixel glyph put the box at x 103 and
            // start the caption at 103 + 13 + 3 = 119. In a 24-pixel-high cell the box top is (24
            // - 13) / 2 = 5 below the cell top, by integer division.
            int left = cellBounds.Left + cellStyle.Padding.Left + 3;
            CheckBoxRenderer.DrawCheckBox(graphics, new Point(left, cellBounds.Top + (cellBounds.Height - box.Height) / 2), _state.Value);
            left += box.Width + 3;
            var textBounds = new Rectangle(left, cellBounds.Top, cellBounds.Right - left - 2, cellBounds.Height);
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, textBounds, cellStyle.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}
