/*
 * Packs linear parts by turning them into a rectangle packing problem. Each linear part becomes a
 * non-turnable rectangle of its bounding width by 32.0, and each rectangular sheet is cloned with
 * Length set to 32.0. RectPacker packs them with no defects. Only vertical cuts are kept, each
 * redrawn from y = 0 to y = 32.0 at its X. Null or empty input gives null, and non-linear parts
 * and non-rectangular sheets are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    public static class LinearPacker
    {
        public static NestingResult Pack(IEnumerable<PartDefinition> parts, IEnumerable<SheetDefinition> sheets, GuillotineNestingParameters nestParams)
        {
            // Count() enumerates the parts and sheets here and again for the list capacities
            // below.
            if (parts == null ||
                sheets == null ||
                nestParams == null ||
                parts.Count() == 0 ||
                sheets.Count() == 0)
                return null;

            List<PartDefinition> linearParts = new List<PartDefinition>(parts.Count());
            foreach (PartDefinition part in parts)
            {
                if (part.IsLinearPart)
                {
                    // Parts are cloned, so the caller's parts keep their own profiles and turn
                    // setting.
                    PartDefinition linearPart = part.Clone();
                    double length = linearPart.GetBoundingRectangle().Width;
                    // Only the bounding width is kept as the length; the 32.0 matches the value
                    // given to each sheet's Length below.
                    linearPart.SetProfile(Profile.CreateRectProfile(length, 32.0));
                    linearPart.DisableTurn = true;

                    linearParts.Add(linearPart);
                }
            }

            List<SheetDefinition> linearSheets = new List<SheetDefinition>(sheets.Count());
            foreach (SheetDefinition sheet in sheets)
            {
                if (sheet is RectangularSheet)
                {
                    SheetDefinition linearSheet = sheet.Clone();
                    (linearSheet as RectangularSheet).Length = 32.0;

                    linearSheets.Add(linearSheet);
                }
            }

            var packer = new RectPacker(linearParts, linearSheets, new List<Defect>(), nestParams ,true);

            NestingResult result = packer.PackAll();

            foreach (var layout in result.Layouts)
            {
                SheetLayout sheetLayout = layout;
                // Horizontal cuts are removed first, so the redraw below acts only on vertical
                // cuts and keeps each one's X.
                sheetLayout.Cuts = sheetLayout.Cuts.Where(cut => cut.Vertical).ToList();
                //делаем длину резов равной высоте листа
                layout.Cuts = layout.Cuts.Select(cut => new LineCut(new Point(cut.Start.X, 0.0), new Point(cut.Start.X, 32.0))).ToList();
            }

            return result;
        }
    }
}
