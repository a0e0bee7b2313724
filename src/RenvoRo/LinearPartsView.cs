using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Parts list of a linear project.
    /// </summary>
    internal class LinearPartsView : PartsListView
    {
        public LinearPartsView(Project project)
        {
            Attach(project);
        }

        public override void SynchronizeList()
        {
            SynchronizeWithProject();
        }
    }
}
