using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Row of the layouts grid. Values are read once, so a changed layout (a moved part) needs
    /// a new proxy to show its new KIM.
    /// </summary>
    internal class SheetLayoutProxy
    {
        private readonly SheetLayout _layout;

        public SheetLayoutProxy(SheetLayout layout)
        {
            _layout = layout;
            if (layout.Sheet != null)
            {
                Name = layout.Sheet.Name;
                Notation = layout.Sheet.Notation;
            }
            Material = layout.SheetMaterial;
            // SheetIndex counts the copies of a sheet from 0; the grid numbers them from 1.
            SheetNumber = layout.SheetIndex + 1;
            KIM = layout.KIM;
        }

        public string Name { get; private set; }

        public string Notation { get; private set; }

        public string Material { get; private set; }

        public int SheetNumber { get; private set; }

        public double KIM { get; private set; }

        public SheetLayout GetObject()
        {
            return _layout;
        }
    }
}
