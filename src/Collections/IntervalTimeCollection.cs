using System;
using System.Collections.Generic;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Represents a collection of <see cref="IntervalTime"/>s and their corresponding values.
	/// </summary>
	/// <typeparam name="T">
	/// #The type of values in the collection.
	/// </typeparam>
	public sealed class IntervalTimeCollection<T>
	{
		/// <summary>
		/// intervals and values are parallel lists: the interval at index i belongs to the value at
		/// index i. Every add and remove must touch both at the same index.
		/// </summary>
		private readonly IList<IntervalTime> intervals;
		private readonly IList<T> values;

		/// <summary>
		/// #Initializes a new instance of the <see cref="IntervalTimeCollection{T}"/> class.
		/// </summary>
		public IntervalTimeCollection()
		{
			this.intervals = new List<IntervalTime>();
			this.values = new List<T>();
		}

		/// <summary>
		/// #Gets the number of items in the collection.
		/// </summary>
		/// <value>
		/// #The number of items.
		/// </value>
		public int Count
		{
			get { return this.values.Count; }
		}

		/// <summary>
		/// #Adds a new item in the interval list.
		/// </summary>
		/// <param name="start">
		/// #The starting point of the interval.
		/// </param>
		/// <param name="end">
		/// #The ending point of the interval.
		/// </param>
		/// <param name="value">
		/// #The value corresponding to the interval.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// #The argument cannot be null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The argument is out of range.
		/// </exception>
		public void Add(DateTime start, DateTime end, T value)
		{
			ValidationHelper.IsUtcDateTime(start, "start");
			ValidationHelper.HasNoMillisecond(start, "start");
			ValidationHelper.IsUtcDateTime(end, "end");
			ValidationHelper.HasNoMillisecond(end, "end");
			// Both ends must be UTC with no milliseconds, and start must not exceed end. start
			// equal to end gives a zero-length interval. Duplicate intervals and values are
			// accepted.
			ValidationHelper.IsLessOrEqualThan(start, end);

			this.intervals.Add(new IntervalTime(start, end));
			this.values.Add(value);
		}

		/// <summary>
		/// #Removes the first occurrence of a specific object from the collection.
		/// </summary>
		/// <param name="value">
		/// #The object to remove from the collection.
		/// </param>
		/// <returns>
		/// #True if the value was removed successfully otherwised false.
		/// </returns>
		public bool Remove(T value)
		{
			// Uses default equality of T. Only the first match is removed, together with the
			// interval at the same index.
			int index = this.values.IndexOf(value);

			if (index == -1)
				return false;

			this.values.RemoveAt(index);
			this.intervals.RemoveAt(index);
			return true;
		}

		/// <summary>
		/// #Gets all the items that intersect with the specified start and end time.
		/// </summary>
		/// <param name="start">
		/// #The start time.
		/// </param>
		/// <param name="end">
		/// #The end time.
		/// </param>
		/// <returns>
		/// #A collection of items.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// #The argument cannot be null.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The argument is out of range.
		/// </exception>
		public IEnumerable<T> GetValues(DateTime start, DateTime end)
		{
			// This is an iterator, so these checks run only when enumeration starts, not at the
			// call.
			ValidationHelper.IsUtcDateTime(start, "start");
			ValidationHelper.HasNoMillisecond(start, "start");
			ValidationHelper.IsUtcDateTime(end, "end");
			ValidationHelper.HasNoMillisecond(end, "end");
			ValidationHelper.IsLessOrEqualThan(start, end);

			var interval = new IntervalTime(start, end);
			// Linear scan. Results come in insertion order, not time order.
			for (int i = 0; i < this.intervals.Count; i++)
			{
				if (interval.IntersectsWith(this.intervals[i]))
					yield return this.values[i];
			}
		}

		/// <summary>
		/// #Gets the items that fall into the specified interval.
		/// </summary>
		/// <param name="start">
		/// #The interval's starting point.
		/// </param>
		/// <param name="end">
		/// #The interval's ending point.
		/// </param>
		/// <param name="onlyFullInterval">
		/// #If true only items within the full interval are return otherwise items that intersect the interval are returned.
		/// </param>
		/// <returns>
		/// #The corresponding items.
		/// </returns>
		public IEnumerable<T> GetValues(DateTime start, DateTime end, bool onlyFullInterval)
		{
			// This method is not an iterator, so invalid arguments throw here at the call. The
			// intersecting branch checks them again when enumerated.
			ValidationHelper.IsUtcDateTime(start, "start");
			ValidationHelper.HasNoMillisecond(start, "start");
			ValidationHelper.IsUtcDateTime(end, "end");
			ValidationHelper.HasNoMillisecond(end, "end");
			ValidationHelper.IsLessOrEqualThan(start, end);

			if (onlyFullInterval)
				return GetValuesInFullInterval(start, end);

			return GetValues(start, end);
		}

		/// <summary>
		/// Performs no argument checks; callers validate first.
		/// </summary>
		private IEnumerable<T> GetValuesInFullInterval(DateTime start, DateTime end)
		{
			var interval = new IntervalTime(start, end);
			for (int i = 0; i < this.intervals.Count; i++)
			{
				if (interval.Contains(this.intervals[i]))
					yield return this.values[i];
			}
		}
	}
}
