/*
 * Draws a set of sheets side by side, scaled into the control. ShowSheets or ShowSheet stores the
 * non-null sheets and the linear flag. Arrange then asks PreviewTools for one origin per sheet and
 * for the view rectangle that holds them all. OnPaint shifts each sheet so its left-bottom corner
 * lands on its origin, then draws it. Every change to the sheets, the control size or
 * LinearSheetWidth goes through Arrange, which invalidates the control.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Data;
using Point = SelroLia.Nesting.Data.Point;

namespace RenvoRo
{
    /// <summary>
    /// Preview of the selected sheets with their defects, side by side. Linear sheets are drawn as
    /// bars LinearSheetWidth high.
    /// </summary>
    public class SheetControl : UserControl
    {
        private static readonly Color _sheetBorderColor = Color.Blue;
        private static readonly Color _sheetFillColor = Color.MintCream;
        private static readonly Color _defectBorderColor = Color.Gray;

        /// <summary>
        /// Shown sheets, in the order OnPaint pairs them with their origins.
        /// </summary>
        private List<SheetDefinition> _sheets = new List<SheetDefinition>();
        private bool _isLinear;
        /// <summary>
        /// Filled by Arrange. It stays empty when PreviewTools.Arrange returns null, and then the
        /// Zip in OnPaint draws nothing.
        /// </summary>
        private List<Point> _origins = new List<Point>();
        private Rect _viewRect;
        private double _linearSheetWidth = 10;

        public SheetControl()
        {
            // DoubleBuffered paints into an off-screen buffer first. ResizeRedraw invalidates the
            // whole control on every resize.
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public double LinearSheetWidth
        {
            get { return _linearSheetWidth; }
            // The shown height of linear sheets depends on this value, so the layout is
            // recomputed.
            set { _linearSheetWidth = value; Arrange(); }
        }

        public double RelativeMargin { get; set; }

        public float SheetBorderWidth { get; set; } = 1;

        public void ShowSheet(SheetDefinition sheet, bool isLinear)
        {
            ShowSheets(new[] { sheet }, isLinear);
        }

        public void ShowSheets(IEnumerable<SheetDefinition> sheets, bool isLinear)
        {
            _sheets = sheets == null ? new List<SheetDefinition>() : sheets.Where(s => s != null).ToList();
            _isLinear = isLinear;
            Arrange();
        }

        public void Reset()
        {
            // Clears the sheets but keeps the current linear flag.
            ShowSheets(null, _isLinear);
        }

        private Rect GetShownRect(SheetDefinition sheet)
        {
            // A linear sheet is shown as a bar as long as its linear size and LinearSheetWidth
            // high. Any other sheet is shown as its bounding rectangle. Arrange and OnPaint both
            // call this, so they agree on the shape.
            return _isLinear ? new Rect(sheet.GetLinearSheetSize(), _linearSheetWidth) : sheet.GetBoundingRectangle();
        }

        private void Arrange()
        {
            _origins.Clear();
            // Cleared first, so a failed arrangement leaves nothing to paint instead of stale
            // positions.
            _viewRect = null;
            var arranged = PreviewTools.Arrange(_sheets.Select(GetShownRect).ToList(), RelativeMargin, ClientSize);
            if (arranged != null)
            {
                _origins = arranged.Item1;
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
            if (painter == null)
                return;

            using (var sheetBrush = new SolidBrush(_sheetFillColor))
            using (var defectBrush = new HatchBrush(HatchStyle.DiagonalCross, Color.DarkGray, Color.Transparent))
                foreach (var item in _sheets.Zip(_origins, (s, o) => new { Sheet = s, Origin = o }))
                {
                    var rect = GetShownRect(item.Sheet);
                    // Subtracting the rectangle's left-bottom moves that corner onto the origin.
                    // For example, a rectangle starting at (5, 5) with origin (100, 0) is shifted
                    // by (95, -5).
                    PreviewTools.DrawShifted(e.Graphics, item.Origin - rect.LeftBottom, () =>
                    {
                        if (_isLinear)
                        {
                            painter.FillRect(rect, sheetBrush);
                            painter.DrawRectWithUnscaledBorder(rect, _sheetBorderColor, SheetBorderWidth);
                            return;
                        }
                        painter.DrawProfile(item.Sheet.GetProfile(), _sheetBorderColor, sheetBrush, SheetBorderWidth);
                        foreach (var defect in item.Sheet.GetDefects())
                        {
                            painter.FillRect(defect.Rectangle, defectBrush);
                            painter.DrawRectWithUnscaledBorder(defect.Rectangle, _defectBorderColor, SheetBorderWidth);
                        }
                    });
                }
        }
    }
}
