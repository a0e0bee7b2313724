using System;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;

namespace RenvoRo
{
    /// <summary>
    /// Editable sheets of a project: LinearSheetProxy rows for a linear project, TwoDimSheetProxy
    /// rows otherwise.
    /// </summary>
    internal class SheetsListView : BindingListView<SheetProxy>
    {
        private bool _syncLocked;

        private SheetsListView(Project project)
        {
            Project = project;
            project.OnSheetDefinitionChangedEvent += OnSheetDefinitionChanged;
            SynchronizeList();
        }

        public static SheetsListView Create(Project project)
        {
            return new SheetsListView(project);
        }

        internal Project Project { get; private set; }

        protected override Type ItemType
        {
            get { return Project.IsLinearType() ? typeof(LinearSheetProxy) : typeof(TwoDimSheetProxy); }
        }

        protected override bool AllowEdit { get { return true; } }

        protected override bool AllowRemove { get { return true; } }

        /// <summary>
        /// Rebuilds the rows from the project's sheets, in project order, and tells the grid to
        /// reload.
        /// </summary>
        public void SynchronizeList()
        {
            InnerList.Clear();
            foreach (SheetDefinition sheet in Project.Sheets)
            {
                if (Project.IsLinearType())
                    InnerList.Add(new LinearSheetProxy(sheet, this));
                else
                    InnerList.Add(new TwoDimSheetProxy(sheet, this));
            }

            OnReset();
        }

        // Edits made elsewhere (dialogs) reload the rows; the list's own are skipped.
        private void OnSheetDefinitionChanged(object sender, Project.SheetDefinitionChangedArgs e)
        {
            if (sender == this || _syncLocked)
                return;

            SynchronizeList();
        }

        internal void SheetChanged(SheetProxy proxy)
        {
            _syncLocked = true;
            try
            {
                proxy.WriteTo(Project, this);
            }
            finally
            {
                _syncLocked = false;
            }
        }
    }
}
