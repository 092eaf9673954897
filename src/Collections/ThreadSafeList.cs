using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Provides a wrapper class to synchronize access to an <see cref="IList{T}"/>.
	/// </summary>
	/// <remarks>
	/// #This class have the same interface has the <see cref="IList{T}"/> interface, except that
	/// #all methods are synchronized to ensure thread-safety.
	/// #<br/>
	/// #Note: you do not need to initialize/terminate explicitly this instance.
	/// </remarks>
	/// <typeparam name="T">
	/// #The type of the items.
	/// </typeparam>
	/// <threadsafety static="false" instance="true" />
	public sealed class ThreadSafeList<T> : IList<T>
	{
		private readonly IList<T> list;
		/// <summary>
		/// A private lock object, so outside code cannot take the same lock and block this list.
		/// </summary>
		private readonly object syncObject;

		/// <summary>
		/// #Initializes a new instance of the <see cref="ThreadSafeList{T}"/> class.
		/// </summary>
		/// <param name="list">
		/// #The list to synchronize.
		/// </param>
		public ThreadSafeList(IList<T> list)
		{
			ValidationHelper.IsNotNull(list, "list");
			// The list is wrapped, not copied. Code that still holds the original reference
			// reaches it without the lock.
			this.list = list;
			this.syncObject = new object();
		}

		/// <summary>
		/// #Gets the number of elements actually contained in the list.
		/// </summary>
		/// <value>
		/// #An integer representing the number of elements actually contained in the list.
		/// </value>
		public int Count
		{
			get
			{
				// Each member takes the lock separately. A sequence of calls such as Contains then
				// Add is not atomic as a whole.
				lock (this.syncObject)
				{
					return this.list.Count;
				}
			}
		}

		/// <summary>
		/// #Gets a value indicating whether the list is read-only.
		/// </summary>
		/// <value>
		/// #True if the list is read-only; false otherwise.
		/// </value>
		public bool IsReadOnly
		{
			get { return this.list.IsReadOnly; }
		}

		/// <summary>
		/// #Gets or sets the element at the specified index.
		/// </summary>
		/// <value>
		/// #The element at the specified index.
		/// </value>
		/// <param name="index">
		/// #The zero-based index of the element to get or set.
		/// </param>
		public T this[int index]
		{
			get
			{
				lock (this.syncObject)
				{
					return this.list[index];
				}
			}
			set
			{
				lock (this.syncObject)
				{
					this.list[index] = value;
				}
			}
		}

		/// <summary>
		/// #Returns the index of the specified item within the collection.
		/// </summary>
		/// <param name="item">
		/// #The element to locate in the collection.
		/// </param>
		/// <returns>
		/// #The zero-based index of item if item is found in the collection; otherwise, -1.
		/// </returns>
		public int IndexOf(T item)
		{
			lock (this.syncObject)
			{
				return this.list.IndexOf(item);
			}
		}

		/// <summary>
		/// #Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">
		/// #The zero-based index at which item should be inserted.
		/// </param>
		/// <param name="item">
		/// #The object to insert.
		/// </param>
		public void Insert(int index, T item)
		{
			lock (this.syncObject)
			{
				this.list.Insert(index, item);
			}
		}

		/// <summary>
		/// #Removes the element at the specified index of the collection.
		/// </summary>
		/// <param name="index">
		/// #The zero-based index of the element to remove.
		/// </param>
		public void RemoveAt(int index)
		{
			lock (this.syncObject)
			{
				this.list.RemoveAt(index);
			}
		}

		/// <summary>
		/// #Adds an element to the end of the collection.
		/// </summary>
		/// <param name="item">
		/// #The object to add to the collection.
		/// </param>
		public void Add(T item)
		{
			lock (this.syncObject)
			{
				this.list.Add(item);
			}
		}

		/// <summary>
		/// #Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			lock (this.syncObject)
			{
				this.list.Clear();
			}
		}

		/// <summary>
		/// #Determines whether an element is in the collection.
		/// </summary>
		/// <returns>
		/// #True if item is found in the collection; otherwise, false.
		/// </returns>
		/// <param name="item">
		/// #The object to locate in the collection.
		/// </param>
		public bool Contains(T item)
		{
			lock (this.syncObject)
			{
				return this.list.Contains(item);
			}
		}

		/// <summary>
		/// #Copies the elements of the collection to an <see cref="Array"/>, starting at a particular Array index.
		/// </summary>
		/// <param name="array">
		/// #The one-dimensional <see cref="Array"/> that is the destination of the elements copied from the collection.
		/// #The Array must have zero-based indexing.
		/// </param>
		/// <param name="arrayIndex">
		/// #The zero-based index in array at which copying begins.
		/// </param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			lock (this.syncObject)
			{
				this.list.CopyTo(array, arrayIndex);
			}
		}

		/// <summary>
		/// #Removes the first occurrence of a specific object from the collection.
		/// </summary>
		/// <returns>
		/// #True if item was successfully removed from the collection; otherwise, false.
		/// #This method also returns false if item is not found in the original collection.
		/// </returns>
		/// <param name="item">
		/// #The object to remove from the collection.
		/// </param>
		public bool Remove(T item)
		{
			lock (this.syncObject)
			{
				return this.list.Remove(item);
			}
		}

		/// <summary>
		/// #Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// #An enumerator to iterate over the elements.
		/// </returns>
		public IEnumerator<T> GetEnumerator()
		{
			lock (this.syncObject)
			{
				// ToList copies the items while holding the lock. The returned enumerator walks
				// that copy, so later changes don't affect it and no lock is held during
				// enumeration. Each call costs a full copy.
				return this.list.ToList().GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Le compilateur appelle explicitement la méthode générique ou non générique
			// de GetEnumerator selon le context d'appel.
			return GetEnumerator();
		}
	}
}
