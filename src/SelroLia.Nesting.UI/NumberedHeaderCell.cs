using System.Windows.Forms;

namespace SelroLia.Nesting.UI
{
    /// <summary>
    /// Row header showing the 1-based row number. The value is produced on request, so it follows
    /// sorting, inserts and deletes without renumbering.
    /// </summary>
    public class NumberedHeaderCell : DataGridViewRowHeaderCell
    {
        protected override object GetValue(int rowIndex)
        {
            return rowIndex < 0 ? base.GetValue(rowIndex) : (rowIndex + 1).ToString();
        }
    }
}
