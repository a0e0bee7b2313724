using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Sheet row of a linear project. The length is the sheet's Width; its Length is only the
    /// drawn height and is kept.
    /// </summary>
    internal class LinearSheetProxy : SheetProxy
    {
        public LinearSheetProxy(SheetDefinition sheet, SheetsListView parent)
            : base(sheet, parent)
        {
        }

        public string Length
        {
            get { return SheetWidth; }
            set { SheetWidth = value; }
        }

        public int GetSheetID()
        {
            return SheetID;
        }

        public SheetDefinition GetObject()
        {
            return Parent == null ? null : Parent.Project.GetSheetByID(SheetID);
        }

        protected override void ApplySize(RectangularSheet sheet, double width, double length)
        {
            sheet.Width = width;
        }
    }
}
