using System;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Where one copy of a part lies on a sheet, relative to the sheet's left-bottom corner.
    /// Guillotine mode: the part's bounding box has its left-bottom at Position, turned 90 degrees
    /// counterclockwise when Rotated. Figure mode: the part's own geometry is rotated by AngleDeg
    /// about the origin, mirrored in X when Inverted, then moved by Position.
    /// </summary>
    [Serializable]
    public class PartPosition
    {
        public PartPosition()
        {
            PartID = -1;
            PartIndex = -1;
            SheetID = -1;
            SheetIndex = -1;
            Position = new Point();
        }

        public static PartPosition CreateGuillotinePosition(PartDefinition part, int partIndex, int sheetID, int sheetIndex, Point pos, bool rotate, bool inStock)
        {
            return new PartPosition
            {
                Part = part,
                PartID = part.ID,
                PartIndex = partIndex,
                SheetID = sheetID,
                SheetIndex = sheetIndex,
                Position = new Point(pos),
                Rotated = rotate,
                PlacedInStock = inStock
            };
        }

        public static PartPosition CreateFigurePosition(int partID, int partIndex, int sheetID, int sheetIndex, Point pos, bool rotate, double angle, bool overturn)
        {
            return new PartPosition
            {
                PartID = partID,
                PartIndex = partIndex,
                SheetID = sheetID,
                SheetIndex = sheetIndex,
                Position = new Point(pos),
                Rotated = rotate,
                AngleDeg = angle,
                Inverted = overturn
            };
        }

        public static PartPosition CreateFigurePartPositionWithTranslation(PartPosition source, Point drag)
        {
            var res = CreateFigurePosition(source.PartID, source.PartIndex, source.SheetID, source.SheetIndex, source.Position + drag, source.Rotated, source.AngleDeg, source.Inverted);
            res.Part = source.Part;
            res.PlacedInStock = source.PlacedInStock;
            return res;
        }

        public int PartID { get; set; }
        public int PartIndex { get; set; }
        public int SheetID { get; set; }
        public int SheetIndex { get; set; }
        public Point Position { get; set; }
        public bool Rotated { get; set; }
        public bool Inverted { get; set; }
        public bool PlacedInStock { get; set; }
        public double AngleDeg { get; set; }

        [XmlIgnore]
        public PartDefinition Part { get; set; }

        /// <summary>
        /// Maps the part's own coordinates onto the sheet placed at sheetOrigin.
        /// </summary>
        public Transformation FormProfileTransformation(Point sheetOrigin, bool isGuillotineMode)
        {
            if (isGuillotineMode)
            {
                var rotation = Transformation.RotationDeg(Rotated ? 90 : 0);
                Rect box = Part.GetOriginalProfile().CopyAt(rotation, false).GetBoundingRectangle();
                return Transformation.Composition(Transformation.TranslationPoint(sheetOrigin + Position - box.LeftBottom), rotation);
            }
            if (Inverted)
                return Transformation.Composition(Transformation.TranslationPoint(sheetOrigin + Position), Transformation.RotationDeg(-AngleDeg), Transformation.InverseXaxis());
            return Transformation.Composition(Transformation.TranslationPoint(sheetOrigin + Position), Transformation.RotationDeg(AngleDeg));
        }

        /// <summary>
        /// The drawn part shape placed on the sheet; cached gives the copy a Clipper cache identity.
        /// </summary>
        public Profile ProfileAtPosition(Point sheetOrigin, bool isGuillotineMode, bool copyProfile)
        {
            return Part.GetOriginalProfile().CopyAt(FormProfileTransformation(sheetOrigin, isGuillotineMode), copyProfile);
        }

        /// <summary>
        /// The guillotine placement's rectangle on the sheet.
        /// </summary>
        public Rect GetBoundingRect()
        {
            Size size = Part.GetSize();
            return Rotated ? new Rect(Position, size.Height, size.Width) : new Rect(Position, size.Width, size.Height);
        }

        public override string ToString()
        {
            return String.Format("{0} {1}", Part?.Name, Position);
        }
    }
}
