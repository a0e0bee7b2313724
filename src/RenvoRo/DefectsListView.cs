using System.Collections.Generic;
using System.ComponentModel;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;

namespace RenvoRo
{
    /// <summary>
    /// Editable defects of one sheet. An edited row is written back to its defect at once.
    /// </summary>
    internal class DefectsListView : BindingListView<DefectProxy>
    {
        public DefectsListView(IEnumerable<Defect> defects)
        {
            if (defects == null)
                return;

            foreach (Defect defect in defects)
                InnerList.Add(new DefectProxy(defect) { Parent = this });
        }

        protected override bool AllowEdit { get { return true; } }

        internal void DefectChanged(DefectProxy proxy)
        {
            proxy.Synchronize();

            int index = InnerList.IndexOf(proxy);
            if (index >= 0)
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }
    }
}
