using SelroLia.Nesting.UI;
using System.ComponentModel;

namespace RenvoRo
{
	internal partial class PartsListView : IBindingList
	{
		// Occurs when the list changes or an item in the list changes.
		public event ListChangedEventHandler ListChanged
		{
			// Handlers are kept in a private delegate so that OnListChanged can raise them from
			// the partial class.
			add { onListChanged += value; }
			remove { onListChanged -= value; }
		}
	}
}
