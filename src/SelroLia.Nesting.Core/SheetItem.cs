/*
 * A free rectangular area on one instance of a sheet, identified by sheet ID and instance index.
 * Rectangle is a public, mutable field that the packer shrinks in place, and GetRect returns that
 * same object, so changes through either reach the item.
 */
using System;

using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    [Serializable]
    public class SheetItem
    {
        public SheetItem(SheetDefinition sheet, int index)
        {
            this.Sheet = sheet;
            this.SheetID = sheet.ID;
            this.Index = index;

            Size size = Sheet.GetSize();
            this.Rectangle = new Rect(new Point(), size.Width, size.Height);
        }
        public SheetItem(SheetDefinition sheet, int index, Rect rect)
        {
            this.Sheet = sheet;
            this.SheetID = sheet.ID;
            this.Index = index;

            this.Rectangle = new Rect(rect);
        }

        public int SheetID { get; set; }
        
        public int Index { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public SheetDefinition Sheet;

        public Rect Rectangle;

        public SheetItem Duplicate()
        {
            // Duplicate first builds the full-sheet rectangle, then replaces it with a new Rect
            // built from this item's rectangle.
            return new SheetItem(this.Sheet, this.Index) { Rectangle = new Rect(GetRect()) };
        }

        public Size GetSize()
        {
            return this.Rectangle.GetSize();
        }

        public Rect GetRect()
        {
            return Rectangle;
        }

        public override string ToString()
        {
            return string.Format("id:{0}, index:{1}", SheetID, Index);
        }
    }
}
