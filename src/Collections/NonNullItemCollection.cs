using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Represents a list of <typeparamref name="T"/> which does not accept null item.
	/// </summary>
	/// <typeparam name="T">
	/// #The type of item store in the list.
	/// </typeparam>
	public class NonNullItemCollection<T> : Collection<T>
		where T : class
	{
		/// <summary>
		/// #Initializes a new instance of the <see cref="NonNullItemCollection{T}"/> class.
		/// </summary>
		public NonNullItemCollection()
		{
		}

		/// <summary>
		/// #Initializes a new instance of the <see cref="NonNullItemCollection{T}"/> class.
		/// </summary>
		/// <param name="list">
		/// #The list whose elements are copied.
		/// </param>
		public NonNullItemCollection(IList<T> list)
			: base(list)
		{
			// Collection<T> wraps the given list rather than copying it, and a null list already
			// fails in the base constructor. This check covers only the starting items. Changes
			// made directly to the wrapped list bypass InsertItem and SetItem.
			ValidationHelper.AllItemsAreNotNull(list, "list");
		}

		/// <summary>
		/// #Inserts an element into the <see cref="NonNullItemCollection{T}"/> at the specified index.
		/// </summary>
		/// <param name="index">
		/// #The zero-based index at which item should be inserted.
		/// </param>
		/// <param name="item">
		/// #The object to insert.
		/// </param>
		protected override void InsertItem(int index, T item)
		{
			// Add, Insert and the indexer of Collection<T> all go through InsertItem or SetItem.
			// These two overrides therefore cover every write made through this collection.
			if (item == null)
				throw new ArgumentNullException("item");

			base.InsertItem(index, item);
		}

		/// <summary>
		/// #Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">
		/// #The zero-based index of the element to replace.
		/// </param>
		/// <param name="item">
		/// #The new value of the element at the specified index.
		/// </param>
		protected override void SetItem(int index, T item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			base.SetItem(index, item);
		}
	}
}
