using System.Windows.Forms;

namespace SelroLia.Nesting.UI
{
    /// <summary>
    /// A DataGridView drawn through a back buffer, so large tables scroll and repaint without flicker.
    /// </summary>
    public class FastDataGridView : DataGridView
    {
        public FastDataGridView()
        {
            DoubleBuffered = true;
        }
    }
}
