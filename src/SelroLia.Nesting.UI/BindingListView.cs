/*
 * Rows live in CollectionBase's InnerList, and every change a bound grid must see is raised
 * through the single ListChanged event. Sorting reorders InnerList itself, so the row order seen
 * through the indexer changes with it. A grid can neither add rows nor search them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelroLia.Nesting.UI
{
    /// <summary>
    /// Grid data source of row objects: sortable by any row property, with change notification.
    /// Read-only unless a derived list allows editing or removal. The row properties are those of
    /// ItemType whatever the rows, so a grid bound to an empty list binds its columns all the same.
    /// </summary>
    public abstract class BindingListView<T> : CollectionBase, IBindingList, ITypedList where T : class
    {
        private ListChangedEventHandler _onListChanged;
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;
        private bool _isSorted;

        protected BindingListView()
        {
        }

        /// <summary>
        /// Rows go into InnerList directly, which skips the CollectionBase insert hooks, so
        /// construction raises no ListChanged. A null sequence leaves the list empty.
        /// </summary>
        protected BindingListView(IEnumerable<T> items)
        {
            if (items == null)
                return;

            foreach (T item in items)
                InnerList.Add(item);
        }

        public T this[int index]
        {
            get { return (T)InnerList[index]; }
            set
            {
                // Writing through InnerList bypasses CollectionBase's set hooks, so this
                // ItemChanged is the only notice a grid gets.
                InnerList[index] = value;
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        public event ListChangedEventHandler ListChanged
        {
            add { _onListChanged += value; }
            remove { _onListChanged -= value; }
        }

        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (_onListChanged != null)
                _onListChanged(this, e);
        }

        protected void OnReset()
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Clear on the base collection ends here, and a Reset tells the grid to rebuild every row.
        /// </summary>
        protected override void OnClearComplete()
        {
            OnReset();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// Derived lists can return another type here to change the grid's columns;
        /// GetItemProperties reads only this type, never the rows.
        /// </summary>
        protected virtual Type ItemType { get { return typeof(T); } }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(ItemType);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "";
        }

        protected virtual bool AllowEdit { get { return false; } }

        protected virtual bool AllowRemove { get { return false; } }

        bool IBindingList.AllowEdit { get { return AllowEdit; } }

        bool IBindingList.AllowNew { get { return false; } }

        bool IBindingList.AllowRemove { get { return AllowRemove; } }

        bool IBindingList.SupportsChangeNotification { get { return true; } }

        bool IBindingList.SupportsSearching { get { return false; } }

        bool IBindingList.SupportsSorting { get { return true; } }

        bool IBindingList.IsSorted { get { return _isSorted; } }

        PropertyDescriptor IBindingList.SortProperty { get { return _sortProperty; } }

        ListSortDirection IBindingList.SortDirection { get { return _sortDirection; } }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            _sortProperty = property;
            _sortDirection = direction;
            _isSorted = true;

            // Rows are first ordered ascending by the named property through
            // ObjectPropertyComparer, then reversed for Descending. A Reset follows because every
            // row may have moved.
            InnerList.Sort(new ObjectPropertyComparer(property.Name));
            if (direction == ListSortDirection.Descending)
                InnerList.Reverse();

            OnReset();
        }

        void IBindingList.RemoveSort()
        {
            // Only the flags are cleared: InnerList keeps its sorted order and no event is raised.
            _isSorted = false;
            _sortProperty = null;
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Index hints are accepted and ignored.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            // Find throws, which matches SupportsSearching returning false.
            throw new NotSupportedException();
        }
    }
}
