using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Parts list of a guillotine project.
    /// </summary>
    internal class GuillotinePartsView : PartsListView
    {
        public GuillotinePartsView(Project project)
        {
            Attach(project);
        }

        public override void SynchronizeList()
        {
            SynchronizeWithProject();
        }
    }
}
