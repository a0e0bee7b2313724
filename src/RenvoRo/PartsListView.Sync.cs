using System.ComponentModel;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    // Synchronisation with the project shared by the three kinds of parts list. ITypedList gives
    // the grid the row properties even while the list is empty.
    internal partial class PartsListView : ITypedList
    {
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(PartDefinitionProxy));
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "";
        }

        protected void Attach(Project project)
        {
            Project = project;
            project.OnPartDefinitionChangedEvent += OnPartDefinitionChanged;
            SynchronizeList();
        }

        /// <summary>
        /// Rebuilds the rows from the project's parts, in project order, and tells the grid to
        /// reload.
        /// </summary>
        protected void SynchronizeWithProject()
        {
            InnerList.Clear();
            foreach (PartDefinition part in Project.Parts)
                InnerList.Add(new PartDefinitionProxy(part, this));

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        // Edits made elsewhere (dialogs, colour changes) reload the rows; the list's own are skipped.
        private void OnPartDefinitionChanged(object sender, Project.PartDefinitionChangedArgs e)
        {
            if (sender == this || IsSyncLocked())
                return;

            SynchronizeList();
        }

        internal void PartChanged(PartDefinitionProxy proxy)
        {
            LockSync();
            try
            {
                proxy.WriteTo(Project, this);
            }
            finally
            {
                UnlockSync();
            }
        }
    }
}
