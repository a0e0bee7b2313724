using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;

namespace RenvoRo
{
    /// <summary>
    /// Materials used by the project's first result; empty while the project has no result.
    /// </summary>
    internal class UsedMaterialsView : BindingListView<UsedMaterialProxy>
    {
        public UsedMaterialsView(Project project)
        {
            if (project == null || !project.HasResult())
                return;

            NestingResult result = project.Results[0];
            foreach (MaterialUsage usage in result.MaterialsUsage())
                InnerList.Add(new UsedMaterialProxy(result, usage.MaterialName));
        }
    }
}
