/*
 * Describes a leftover rectangle on a sheet layout, flagged as business waste or not; SheetLayout
 * adds the areas of flagged rests into EffectiveKIM.
 */
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    [System.Serializable]
    public class SheetRest
    {
        public SheetRest()
        {
        }

        public SheetRest(SheetLayout owner, Rect rect, bool businessWaste)
        {
            Rectangle = rect;
            OwnerSheetLayout = owner;
            BusinessWaste = businessWaste;
        }

        /// <summary>
        /// This back-reference to the owner is not XML-serialized, so it stays null after
        /// deserialization.
        /// </summary>
        [XmlIgnore]
        public SheetLayout OwnerSheetLayout { get; set; }

        public override string ToString() => $"{Rectangle.GetSize()}";

        public Size GetSize() => Rectangle.GetSize();

        public Rect Rectangle { get; set; }

        public bool BusinessWaste { get; set; }
    }
}
