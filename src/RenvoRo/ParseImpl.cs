/*
 * Reads rows of a five-column text table into defect records. DetectColumns assigns the fixed
 * positions 0 to 4 to name, x, y, length and width, but only when the table is five wide.
 * VerifyHeaders accepts a mapping only if the width is five and all five keys are mapped.
 * CreateObj then reads each row's cells through the Columns mapping.
 */
using System.Collections.Generic;
using System.Linq;

using DataDefect = SelroLia.Nesting.Data.Defect;
using InvariantCultureParse = SelroLia.Nesting.Core.ParseNumbers;

namespace RenvoRo
{
    class ParseImpl : Parse
    {
        public ParseImpl(string text) : base(text) { }

        /// <summary>
        /// Any field whose key is missing or mapped to -1 keeps its start value, an empty name or
        /// 0. For example, with the five-column mapping, the cells D1, 10, 20, 5, 3 give a defect
        /// at (10, 20) of size 5 by 3.
        /// </summary>
        protected override DataDefect CreateObj(IEnumerable<string> items)
        {
            string name = "";
            double x = 0;
            double y = 0;
            double w = 0;
            double h = 0;
            var col = new List<string>(items);
            if (Columns != null) {
                if (Columns.ContainsKey("name") && Columns["name"] != -1)                  // Имя объекта 
                    name = col[Columns["name"]];
                if (Columns.ContainsKey("x") && Columns["x"] != -1)                        // Координата X 
                    x = InvariantCultureParse.GetDouble(col[Columns["x"]], 0);
                if (Columns.ContainsKey("y") && Columns["y"] != -1)                         // Координата Y 
                    y = InvariantCultureParse.GetDouble(col[Columns["y"]], 0);
                if (Columns.ContainsKey("length") && Columns["length"] != -1)               // Размер X 
                    w = InvariantCultureParse.GetDouble(col[Columns["length"]], 0);
                if (Columns.ContainsKey("width") && Columns["width"] != -1)                 // Размер Y 
                    h = InvariantCultureParse.GetDouble(col[Columns["width"]], 0);

                // Length goes to w (size X) and width to h (size Y), matching the marked comments
                // above.
                return new DataDefect(name, -1, x, y, w, h);
            }

            // Without a column mapping no row can be read, so null is returned.
            return null;
        }

        protected override Dictionary<string, int> DetectColumns()
        {
            var header_list = new List<string>(GetRowItems(RowsOfText.First()));
            var table_width = TableWidth();

            // Positions are fixed by count alone, and any other width yields null.
            if (table_width == 5)
                return new Dictionary<string, int>()
                {
                    { "name", 0 },
                    { "x", 1 },
                    { "y", 2 },
                    { "length", 3 },
                    { "width", 4 }
                };

            return null;
        }

        /// <summary>
        /// Each key is indexed directly, so a dictionary lacking any of the five keys throws
        /// KeyNotFoundException.
        /// </summary>
        protected override bool VerifyHeaders(Dictionary<string, int> headers)
        {
            bool name = (headers["name"] != -1);
            bool x = (headers["x"] != -1);
            bool y = (headers["y"] != -1);
            bool length = (headers["length"] != -1);
            bool width = (headers["width"] != -1);
            var table_width = TableWidth();

            return (table_width == 5 && name && x && y && length && width);
        }
    }
}
