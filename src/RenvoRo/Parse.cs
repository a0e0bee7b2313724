using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Reads a table copied from a spreadsheet: one row per line, cells separated by tabs. A first
    /// row without any number is a header and is not read as data. Objs is null when the table
    /// does not have the columns the parser needs; rows that give no object are left out.
    /// </summary>
    abstract class Parse<T> where T : class
    {
        // Grid column names that differ from the parsers' keys.
        private static readonly Dictionary<string, string> s_aliases = new Dictionary<string, string>
        {
            { "partnotation", "notation" }, { "partmaterial", "material" }, { "height", "length" }
        };

        private readonly List<string> _rows;
        private readonly int _width;
        private List<T> _objs;
        private bool _parsed;

        protected Parse(string text)
        {
            _rows = (text ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(row => row.Trim().Length > 0).ToList();
            _width = _rows.Count == 0 ? 0 : _rows.Max(row => row.Split('\t').Length);
            HasHeader = _rows.Count > 0 && GetRowItems(_rows[0]).All(item => double.IsNaN(ParseNumbers.GetDouble(item, double.NaN)));
        }

        /// <summary>
        /// Parsed on first use, so derived parsers can finish their own construction first.
        /// </summary>
        public List<T> Objs
        {
            get
            {
                if (!_parsed)
                {
                    _parsed = true;
                    _objs = Read();
                }
                return _objs;
            }
        }

        protected IEnumerable<string> RowsOfText { get { return _rows; } }

        protected bool HasHeader { get; private set; }

        /// <summary>
        /// Column index of each key, -1 for a key the table lacks.
        /// </summary>
        protected Dictionary<string, int> Columns { get; private set; }

        /// <summary>
        /// The row's trimmed cells, padded with empty ones to the table width.
        /// </summary>
        protected IEnumerable<string> GetRowItems(string row)
        {
            var items = row.Split('\t').Select(item => item.Trim()).ToList();
            while (items.Count < _width)
                items.Add("");
            return items;
        }

        protected int TableWidth()
        {
            return _width;
        }

        protected abstract T CreateObj(IEnumerable<string> items);

        protected abstract Dictionary<string, int> DetectColumns();

        protected abstract bool VerifyHeaders(Dictionary<string, int> headers);

        /// <summary>
        /// Columns of a table laid out like the program's grids. A header naming the needed
        /// columns (key or grid column names, any case) places them; otherwise they go by
        /// position: up to textKeys.Length text columns, then the numberKeys. A table narrower
        /// than the numbers keeps only the first of them.
        /// </summary>
        protected Dictionary<string, int> MapColumns(string[] textKeys, string[] numberKeys)
        {
            var columns = textKeys.Concat(numberKeys).ToDictionary(key => key, key => -1);

            if (HasHeader)
            {
                var named = new Dictionary<string, int>(columns);
                int index = 0;
                foreach (string item in GetRowItems(_rows[0]))
                {
                    string key = item.ToLowerInvariant();
                    if (s_aliases.ContainsKey(key))
                        key = s_aliases[key];
                    if (named.ContainsKey(key) && named[key] == -1)
                        named[key] = index;
                    index++;
                }
                if (VerifyHeaders(named))
                    return named;
            }

            int texts = Math.Max(0, Math.Min(_width - numberKeys.Length, textKeys.Length));
            for (int i = 0; i < texts; i++)
                columns[textKeys[i]] = i;
            for (int i = 0; i < numberKeys.Length && texts + i < _width; i++)
                columns[numberKeys[i]] = texts + i;

            return columns;
        }

        /// <summary>
        /// The cell of the key's column, or "" when the table lacks the column.
        /// </summary>
        protected string Cell(IList<string> items, string key)
        {
            int index;
            return Columns.TryGetValue(key, out index) && index >= 0 ? items[index] : "";
        }

        /// <summary>
        /// A positive whole count; 1 when the cell is empty, -1 when it is not a valid count.
        /// </summary>
        protected static int ReadCount(string item)
        {
            if (item.Length == 0)
                return 1;

            int count = ParseNumbers.GetInt(item, -1);
            return count > 0 ? count : -1;
        }

        private List<T> Read()
        {
            if (_rows.Count == 0)
                return null;

            Columns = DetectColumns();
            if (Columns == null || !VerifyHeaders(Columns))
                return null;

            var objs = new List<T>();
            foreach (string row in _rows.Skip(HasHeader ? 1 : 0))
            {
                T obj = CreateObj(GetRowItems(row));
                if (obj != null)
                    objs.Add(obj);
            }
            return objs;
        }
    }

    /// <summary>
    /// Base of the defect table parser.
    /// </summary>
    abstract class Parse : Parse<Defect>
    {
        protected Parse(string text) : base(text) { }
    }
}
