/*
 * Holds PartOnLayoutProxy rows built from tuples of two strings and two ints, and shows them to
 * data binding as a sortable list that cannot be changed through binding. While it lives it
 * listens to the project's part-definition change event. When a part changes, it copies the new
 * Name and Notation into the matching row and raises ItemChanged for that row's current index. The
 * indexer gives null past the end of the list instead of throwing.
 */
using SelroLia.Nesting.Data;
using SelroLia.Nesting.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace RenvoRo
{
	internal partial class PartsOnLayoutView : System.Collections.CollectionBase, IBindingList
	{
		private ListChangedEventHandler onListChanged;
		/// <summary>
		/// One Reset argument with index -1 is reused for the notification sent after a sort.
		/// </summary>
		private ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);
		private PropertyDescriptor _sortProperty;
		private ListSortDirection _sortDirection;
		private bool _isSorted;
		/// <summary>
		/// The project is kept so the change handler can look up the current PartDefinition by ID.
		/// </summary>
		private Project _project;


		public PartsOnLayoutView(Project project, List<Tuple<string, string, int, int>> partsData)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}
			if (partsData == null)
			{
				throw new ArgumentNullException("partsData");
			}

			// Заполняем коллекцию партнумберов, которые участвуют в раскладке.
			foreach (Tuple<string, string, int, int> t in partsData)
			{
				// The tuple items are passed in order, so their order must match the proxy
				// constructor. Adding to InnerList skips the CollectionBase insert hooks, so no
				// events are raised while the list is filled.
				InnerList.Add(new PartOnLayoutProxy(t.Item1, t.Item2, t.Item3, t.Item4));
			}
			_project = project;
			// From here on the project's event holds a reference to this view.
			_project.OnPartDefinitionChangedEvent += OnPartDefinitionChanged;
		}

		// Обработчик события Project.OnPartDefinitionChangedEvent. Выполняет синхронизацию данных для партнамберов.
		private void OnPartDefinitionChanged(object sender, Project.PartDefinitionChangedArgs e)
		{
			// A change raised with this view as its sender is ignored.
			if (sender == this)
				return;

			foreach (PartOnLayoutProxy p in List)
			{
				// Only the first proxy with a matching ID is updated, and only if the project
				// still holds that part; the row is then re-announced to listeners.
				if (p.GetID() == e.AffectedPartDefinitionID)
				{
					// If the project no longer has the part, the loop goes on to later proxies
					// with the same ID and raises no event.
					PartDefinition part = _project.GetPartByID(e.AffectedPartDefinitionID);
					if (part != null)
					{
						p.Name = part.Name;
						p.PartNotation = part.Notation;
						// IndexOf gives the row's current position, so the event points to the
						// right row even after a sort.
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(p)));
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PartOnLayoutProxy"/> at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public PartOnLayoutProxy this[int index]
		{
			get
			{
				// An index at or past Count returns null, and the setter ignores it.
				if (index < List.Count)
				{
					return List[index] as PartOnLayoutProxy;
				}
				return null;
			}
			set
			{
				if (index < List.Count)
				{
					base.List[index] = value;
				}
			}
		}

		protected virtual void OnListChanged(ListChangedEventArgs ev)
		{
			if (onListChanged != null)
			{
				onListChanged(this, ev);
			}
		}

		void IBindingList.RemoveSort()
		{
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get
			{
				return _sortProperty;
			}
		}

		ListSortDirection IBindingList.SortDirection
		{
			get
			{
				return _sortDirection;
			}
		}

		bool IBindingList.IsSorted
		{
			get { return _isSorted; }
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			_sortProperty = property;
			_sortDirection = direction;
			_isSorted = true;

			// Sorting compares the proxies by the property's Name, then reverses the order for
			// Descending before the Reset.
			this.InnerList.Sort(new ObjectPropertyComparer(property.Name));

			if (direction == ListSortDirection.Descending)
			{
				this.InnerList.Reverse();
			}

			OnListChanged(resetEvent);
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}

		void IBindingList.AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		object IBindingList.AddNew()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Together with AllowNew and AllowEdit, this tells bound controls not to offer removing,
		/// adding or editing rows.
		/// </summary>
		bool IBindingList.AllowRemove
		{
			get { return false; }
		}

		bool IBindingList.AllowNew
		{
			get { return false; }
		}

		bool IBindingList.AllowEdit
		{
			get { return false; }
		}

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

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{ }
	}
}
