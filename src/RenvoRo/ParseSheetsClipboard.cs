/*
 * Turns a tab-separated clipboard table into sheet definitions, with the same column handling as
 * the parts parser, through Parse<T>. The project type chosen at construction decides whether a
 * linear or a rectangular sheet is created. Sheets parses on first use and is empty when the table
 * lacks the needed columns.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Sheets from a copied table laid out like the sheets grid: name, notation, material,
    /// length, width (not for linear projects) and count. Rows without positive sizes or with a
    /// bad count are skipped.
    /// </summary>
    class ParseSheetsClipboard : Parse<SheetDefinition>
    {
        private readonly bool _linear;

        public ParseSheetsClipboard(ProjectNestingType type, string text) : base(text)
        {
            _linear = type == ProjectNestingType.LinearCutting;
        }

        public IEnumerable<SheetDefinition> Sheets
        {
            get { return Objs ?? Enumerable.Empty<SheetDefinition>(); }
        }

        protected override Dictionary<string, int> DetectColumns()
        {
            // A headerless two-column rectangular table gives texts = max(0, min(2-3, 3)) = 0, so
            // length is column 0 and width column 1. Count is left at -1 and so reads as 1 for
            // every row.
            return MapColumns(new[] { "name", "notation", "material" },
                _linear ? new[] { "length", "count" } : new[] { "length", "width", "count" });
        }

        protected override bool VerifyHeaders(Dictionary<string, int> headers)
        {
            // Only the size columns are required; a table failing this check yields no sheets at
            // all.
            return headers["length"] != -1 && (_linear || headers["width"] != -1);
        }

        protected override SheetDefinition CreateObj(IEnumerable<string> items)
        {
            var row = items.ToList();
            double length = ParseNumbers.GetDouble(Cell(row, "length"), -1d);
            // Linear sheets have no width column, so width is 1 here and only length is checked.
            double width = _linear ? 1d : ParseNumbers.GetDouble(Cell(row, "width"), -1d);
            // An empty count gives 1; any count that is not positive skips the row.
            int count = ReadCount(Cell(row, "count"));

            if (length <= 0 || width <= 0 || count <= 0)
                return null;

            // Unlike parts, material is passed straight to the factory rather than set afterwards.
            if (_linear)
                return RectangularSheet.CreateLinearSheet(Cell(row, "name"), Cell(row, "notation"), Cell(row, "material"), length, count);

            return RectangularSheet.CreateRectangularSheet(Cell(row, "name"), Cell(row, "notation"), Cell(row, "material"), length, width, count);
        }
    }
}
