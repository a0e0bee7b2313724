using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;

namespace RenvoRo
{
    /// <summary>
    /// Layouts of the project's first result cut from sheets of one material.
    /// </summary>
    internal class SheetLayoutsView : BindingListView<SheetLayoutProxy>
    {
        public SheetLayoutsView(Project project, string material)
        {
            if (project == null || !project.HasResult())
                return;

            foreach (SheetLayout layout in project.Results[0].Layouts)
            {
                if (layout.SheetMaterial == material)
                    InnerList.Add(new SheetLayoutProxy(layout));
            }
        }
    }
}
