/*
 * Exposes a two-dimensional sheet row's sizes as Width and Height text, mapped onto the base
 * class's X and Y sizes.
 */
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Sheet row of a guillotine or figure project. Only rectangular sheets can be resized.
    /// </summary>
    internal class TwoDimSheetProxy : SheetProxy
    {
        public TwoDimSheetProxy(SheetDefinition sheet, SheetsListView parent)
            : base(sheet, parent)
        {
        }

        public string Height
        {
            get { return SheetLength; }
            set { SheetLength = value; }
        }

        public string Width
        {
            get { return SheetWidth; }
            set { SheetWidth = value; }
        }

        public int GetObjectID()
        {
            return SheetID;
        }

        /// <summary>
        /// WriteTo calls this only for rectangular copies. Height, edited as SheetLength, ends up
        /// in Length.
        /// </summary>
        protected override void ApplySize(RectangularSheet sheet, double width, double length)
        {
            sheet.Width = width;
            sheet.Length = length;
        }
    }
}
