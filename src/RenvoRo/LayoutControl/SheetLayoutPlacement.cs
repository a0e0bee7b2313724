/*
 * Pairs a sheet layout with the model position of its sheet's left-bottom corner. Defects are
 * returned exactly as the sheet gives them; no offset is applied here.
 */
using System.Collections.Generic;
using SelroLia.Nesting.Data;

namespace RenvoRo.LayoutControl
{
    internal class SheetLayoutPlacement
    {
        private SheetLayout _layout;
        private Point _point;
        public SheetLayoutPlacement(SheetLayout layout, Point sheetLeftBottomPosition)
        {
            _layout = layout;
            _point = new Point(sheetLeftBottomPosition);
        }

        public Point SheetLeftBottomPosition => _point;
        public SheetLayout Layout => _layout;

        public IEnumerable<Defect> GetDefects()
        {
            return Layout.Sheet.GetDefects();
        }
    }
}
