/*
 * Wraps PartDefinitionProxy rows in a CollectionBase so a data-bound grid can show, sort and
 * remove them. Create picks a subclass from the project type and raises a Reset; if none of the
 * three type checks matches, it returns null and raises nothing. Each notification goes through
 * OnListChanged to handlers attached by the ListChanged event, and a Reset is also sent after
 * Clear and after ApplySort. Sorting reorders InnerList in place, and RemoveSort leaves that order
 * as it is.
 */
using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;
using System;
using System.Collections;
using System.ComponentModel;

namespace RenvoRo
{
	internal partial class PartsListView : System.Collections.CollectionBase, IBindingList
	{
		private ListChangedEventHandler onListChanged;
		private bool _syncLocked = false;
		private PropertyDescriptor _sortProperty;
		private ListSortDirection _sortDirection;
		private bool _isSorted;
		/// <summary>
		/// One Reset argument with index -1 is reused for every whole-list notification.
		/// </summary>
		private ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

		//
		//	Static.
		//

		public static PartsListView Create(Project project)
		{
			PartsListView view = null;

			// The checks run in order, so the first project type that matches decides the
			// subclass.
			if (project.IsGuillotineType())
			{
				view = new GuillotinePartsView(project);
			}
			else if (project.IsLinearType())
			{
				view = new LinearPartsView(project);
			}
			else if (project.IsFigureType())
			{
				view = new FigurePartsView(project);
			}

			if (view != null)
			{
				view.OnListChanged(view.resetEvent);
			}

			return view;
		}

		bool IBindingList.IsSorted { get { return _isSorted; } }

		// IBindingList Members
		bool IBindingList.SupportsSorting
		{
			get { return true; }
		}
		bool IBindingList.SupportsSearching
		{
			get { return false; }
		}
		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}
		void IBindingList.RemoveIndex(PropertyDescriptor property) { }
		protected virtual void OnListChanged(ListChangedEventArgs ev)
		{
			if (onListChanged != null)
			{
				onListChanged(this, ev);
			}
		}

		// Retreive a PartDefinitionProxy value.
		public PartDefinitionProxy GetPartProxy(int partId)
		{
			// This is a linear scan that skips null entries. With duplicate IDs, the first proxy
			// in the current order is returned, which can change after a sort.
			foreach (PartDefinitionProxy p in List)
			{
				if (p == null)
				{
					continue;
				}

				if (partId == p.GetPartID())
				{
					return p;
				}
			}

			return null;
		}

		// Notify the listener that the list has been cleared.
		protected override void OnClearComplete()
		{
			// CollectionBase calls this after Clear has emptied the list, so bound controls drop
			// their rows.
			OnListChanged(resetEvent);
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			// The sort settings are stored before sorting, so SortProperty and SortDirection
			// already report them when the Reset arrives.
			_sortProperty = property;
			_sortDirection = direction;
			_isSorted = true;

			// Sorts ascending by the named property, then reverses for descending. A Reset is
			// raised afterwards so a bound grid reloads its rows in the new order.
			this.InnerList.Sort(new ObjectPropertyComparer(property.Name));

			if (direction == ListSortDirection.Descending)
			{
				this.InnerList.Reverse();
			}

			OnListChanged(resetEvent);
		}

		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		public object AddNew()
		{
			throw new NotSupportedException();
		}

		public void RemoveSort() { }

		bool IBindingList.AllowRemove
		{
			get { return true; }
		}
		bool IBindingList.AllowNew
		{
			get { return false; }
		}
		bool IBindingList.AllowEdit
		{
			get { return true; }
		}
		public int Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}

		PropertyDescriptor IBindingList.SortProperty { get { return _sortProperty; } }

		ListSortDirection IBindingList.SortDirection { get { return _sortDirection; } }

		protected Project Project { get; set; }

		/// <summary>
		/// There is no counting, so one UnlockSync clears the flag however many LockSync calls came
		/// before it.
		/// </summary>
		protected bool IsSyncLocked()
		{
			return _syncLocked;
		}

		protected void LockSync()
		{
			_syncLocked = true;
		}

		protected void UnlockSync()
		{
			_syncLocked = false;
		}

		/// <summary>
		/// This does nothing in the base class and is there to be overridden.
		/// </summary>
		public virtual void SynchronizeList()
		{
		}

		public bool HasPart(int id)
		{
			return GetPartProxy(id) != null;
		}
	}
}
