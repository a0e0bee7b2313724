using System.Windows.Forms;

namespace SelroLia.Nesting.UI
{
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Adds a text column bound to the property <paramref name="name"/>. The width is also the
        /// column's fill weight.
        /// </summary>
        public static DataGridViewTextBoxColumn AddTextBoxColumn(this DataGridView grid, string name, string header, int width, string toolTip,
            DataGridViewContentAlignment align = DataGridViewContentAlignment.MiddleLeft)
        {
            var column = new DataGridViewTextBoxColumn();
            Setup(grid, column, name, header, width, toolTip);
            column.DefaultCellStyle.Alignment = align;
            return column;
        }

        /// <summary>
        /// Adds a check-box column bound to the property <paramref name="name"/>; its header can show
        /// the column's combined state (DatagridViewCheckBoxHeaderCell).
        /// </summary>
        public static DataGridViewCheckBoxColumn AddCheckBoxColumn(this DataGridView grid, string name, string header, int width, string toolTip)
        {
            var column = new DataGridViewCheckBoxColumn { HeaderCell = new DatagridViewCheckBoxHeaderCell() };
            Setup(grid, column, name, header, width, toolTip);
            return column;
        }

        private static void Setup(DataGridView grid, DataGridViewColumn column, string name, string header, int width, string toolTip)
        {
            column.Name = name;
            column.DataPropertyName = name;
            column.HeaderText = header;
            column.ToolTipText = toolTip;
            column.Width = width;
            column.FillWeight = width;
            grid.Columns.Add(column);
        }
    }
}
