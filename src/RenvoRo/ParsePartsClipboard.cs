/*
 * Turns a tab-separated clipboard table into part definitions, leaving row splitting, header
 * detection and column mapping to Parse<T>. The project type given to the constructor decides
 * which columns are expected and whether linear or rectangular parts are made. Parts reads Objs,
 * so the text is parsed on first use; when the needed columns are missing, Parts is empty.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Parts from a copied table laid out like the parts grid: name, notation, material, length,
    /// width (not for linear projects) and count. Rows without positive sizes or with a bad count
    /// are skipped.
    /// </summary>
    class ParsePartsClipboard : Parse<PartDefinition>
    {
        private readonly bool _linear;

        public ParsePartsClipboard(ProjectNestingType type, string text) : base(text)
        {
            _linear = type == ProjectNestingType.LinearCutting;
        }

        public IEnumerable<PartDefinition> Parts
        {
            get { return Objs ?? Enumerable.Empty<PartDefinition>(); }
        }

        protected override Dictionary<string, int> DetectColumns()
        {
            // Without a usable header, a four-column linear table maps by position: texts =
            // min(4-2, 3) = 2, so name is column 0, notation 1, length 2 and count 3. Material
            // stays -1 and reads as "".
            return MapColumns(new[] { "name", "notation", "material" },
                _linear ? new[] { "length", "count" } : new[] { "length", "width", "count" });
        }

        protected override bool VerifyHeaders(Dictionary<string, int> headers)
        {
            // Name, notation, material and count may be missing; without length, or without width
            // in a rectangular project, no part is read.
            return headers["length"] != -1 && (_linear || headers["width"] != -1);
        }

        protected override PartDefinition CreateObj(IEnumerable<string> items)
        {
            var row = items.ToList();
            double length = ParseNumbers.GetDouble(Cell(row, "length"), -1d);
            // A linear row has no width, so width is fixed at 1 and only length and count decide
            // whether the row is kept.
            double width = _linear ? 1d : ParseNumbers.GetDouble(Cell(row, "width"), -1d);
            // An empty count cell counts as 1; zero, negative or unreadable counts give -1 and the
            // row is skipped.
            int count = ReadCount(Cell(row, "count"));

            if (length <= 0 || width <= 0 || count <= 0)
                return null;

            // CreateRectangularPart takes width before length.
            PartDefinition part = _linear
                ? PartDefinition.CreateLinearPart(Cell(row, "name"), Cell(row, "notation"), length, count)
                : PartDefinition.CreateRectangularPart(Cell(row, "name"), Cell(row, "notation"), width, length, count);
            part.MaterialType = Cell(row, "material");
            return part;
        }
    }
}
