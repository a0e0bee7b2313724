using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Parts list of a figure project.
    /// </summary>
    internal class FigurePartsView : PartsListView
    {
        public FigurePartsView(Project project)
        {
            Attach(project);
        }

        public override void SynchronizeList()
        {
            SynchronizeWithProject();
        }
    }
}
