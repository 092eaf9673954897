using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Represents a list of items ordered by time.
	/// </summary>
	/// <typeparam name="TValue">
	/// #The type of the values in the collection.
	/// </typeparam>
	public sealed class TimeValuesCollection<TValue> : ITimeValuesCollection<TValue>
	{
		/// <summary>
		/// Buckets are sorted by ascending Ticks, one per distinct time added through Add, and
		/// never empty. count is the total number of values across all buckets, kept separately so
		/// Count needs no summing.
		/// </summary>
		private readonly List<TimeValues> values;
		/// <summary>
		/// Orders values that share the same time. It plays no part in time ordering.
		/// </summary>
		private readonly IComparer<TValue> comparer;
		private int count;

		/// <summary>
		/// #Initializes a new instance of the <see cref="TimeValuesCollection{TValue}"/> class.
		/// </summary>
		public TimeValuesCollection()
			: this(Comparer<TValue>.Default)
		{
		}

		/// <summary>
		/// #Initializes a new instance of the <see cref="TimeValuesCollection{TValue}"/> class using the specified comparer.
		/// </summary>
		/// <param name="comparer">
		/// #The comparer to use to sort elements at the same time.
		/// </param>
		public TimeValuesCollection(IComparer<TValue> comparer)
		{
			ValidationHelper.IsNotNull(comparer, "comparer");

			this.comparer = comparer;
			this.values = new List<TimeValues>();
		}

		/// <summary>
		/// #Initializes a new instance of the <see cref="TimeValuesCollection{TValue}"/> class with the given list of <see cref="DateTime"/> and values.
		/// #The list must be sorted.
		/// </summary>
		/// <param name="list">
		/// #The list containing the time and values.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// #The <paramref name="list"/> argument cannot be null.
		/// </exception>
		public TimeValuesCollection(IEnumerable<KeyValuePair<DateTime, TValue>> list)
			: this(list, Comparer<TValue>.Default)
		{
			ValidationHelper.IsNotNull(list, "list");
		}

		/// <summary>
		/// #Initializes a new instance of the <see cref="TimeValuesCollection{TValue}"/> class using the specified list and comparer.
		/// </summary>
		/// <param name="list">
		/// #The list containing the time values.
		/// </param>
		/// <param name="comparer">
		/// #The comparer to use to sort elements at the same time.
		/// </param>
		public TimeValuesCollection(IEnumerable<KeyValuePair<DateTime, TValue>> list, IComparer<TValue> comparer)
		{
			ValidationHelper.IsNotNull(list, "list");
			ValidationHelper.IsNotNull(comparer, "comparer");

			this.comparer = comparer;
			this.values = new List<TimeValues>();

			var previousTime = DateTimeHelper.UtcMinValue;
			bool isListOrdered = true;

			foreach (var pair in list)
			{
				// Appending is used while keys never go backwards. After the first key that does,
				// isListOrdered stays false and every remaining pair goes through Add. Example:
				// 10:00, 10:01, 09:59, 10:02 appends the first two and inserts the last two.
				if (pair.Key < previousTime)
					isListOrdered = false;

				// A time repeating the previous one goes through Add, which puts its value in
				// the bucket already appended for that time.
				if (isListOrdered && (this.values.Count == 0 || pair.Key != previousTime))
				{
					// Pour des raisons d'optimisation on tenant compte si la liste 
					// est dèjà ordonner.
					var timeValues = new TimeValues(pair.Key.Ticks, this);
					timeValues.Add(pair.Value);
					this.values.Add(timeValues);
					this.count++;
				}
				else
				{
					Add(pair.Key, pair.Value);
				}

				previousTime = pair.Key;
			}
		}

		/// <summary>
		/// #Gets the first time.
		/// </summary>
		public DateTime? FirstTime
		{
			get
			{
				if (this.values.Count == 0)
					return null;

				return this.values[0].Time;
			}
		}

		/// <summary>
		/// #Gets the last time.
		/// </summary>
		public DateTime? LastTime
		{
			get
			{
				if (this.values.Count == 0)
					return null;

				return this.values[this.values.Count - 1].Time;
			}
		}

		/// <summary>
		/// #Gets the timespan.
		/// </summary>
		public TimeSpan? TimeSpan
		{
			get
			{
				if (this.values.Count == 0)
					return null;

				// Zero when all values share one time. Example: first 10:00 and last 10:05 give 5
				// minutes.
				return this.LastTime - this.FirstTime;
			}
		}

		/// <summary>
		/// #Gets the number of elements actually contained in the collection.
		/// </summary>
		/// <value>
		/// #An integer representing the number of elements actually contained in the collection.
		/// </value>
		public int Count
		{
			get { return this.count; }
		}

		/// <summary>
		/// #Adds a new value to this instance.
		/// </summary>
		/// <param name="time">
		/// #The time of the value.
		/// </param>
		/// <param name="value">
		/// #The value to add.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public void Add(DateTime time, TValue value)
		{
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");

			long ticks = time.Ticks;
			int index = Find(ticks);
			TimeValues timeValues;
			// Find returns the bucket index, or the complement of the insertion point. Inserting
			// at the complement keeps buckets sorted. Example: with buckets at 10:00 and 10:10,
			// adding 10:05 gives ~1 = -2, so it is inserted at 1.
			if (index == this.values.Count || index < 0)
			{
				index = ~index;
				timeValues = new TimeValues(ticks, this);
				this.values.Insert(index, timeValues);
			}
			else
			{
				timeValues = this.values[index];
			}

			timeValues.Add(value);
			this.count++;
		}

		/// <summary>
		/// #Removes all values that match the <paramref name="predicate"/> for the specified time.
		/// </summary>
		/// <param name="time">
		/// #The time.
		/// </param>
		/// <param name="predicate">
		/// #The predicate.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// #The argument cannot be null.
		/// </exception>
		public void Remove(DateTime time, Predicate<TValue> predicate)
		{
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");
			ValidationHelper.IsNotNull(predicate, "predicate");

			long ticks = time.Ticks;
			int index = Find(ticks);
			if (index >= 0)
			{
				TimeValues timeValues = this.values[index];
				// Iterates over a copy because the bucket changes inside the loop.
				foreach (TValue value in timeValues.Values.ToArray())
				{
					if (!predicate(value))
						continue;

					// Removing the last value removes the whole bucket, so no empty bucket is
					// left. The enumerator depends on this.
					if (timeValues.Values.Count == 1)
						this.values.Remove(timeValues);
					else
						timeValues.Remove(value);

					this.count--;
				}
			}
		}

		/// <summary>
		/// #Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
			this.values.Clear();
			this.count = 0;
		}

		/// <summary>
		/// #Removes value up to the specified date.
		/// </summary>
		/// <param name="keepLimitTime">
		/// #The keep limit time, it's the last time to keep (inclusive).
		/// </param>
		/// <returns>
		/// #The number of deleted values.
		/// </returns>
		[Obsolete("Use the Clear(Nullable<DateTime>, Nullable<DateTime>) method instead.")]
		public int ClearBefore(DateTime keepLimitTime)
		{
			ValidationHelper.IsUtcDateTime(keepLimitTime, "keepLimitTime");
			ValidationHelper.HasNoMillisecond(keepLimitTime, "keepLimitTime");

			// Times are whole seconds. Using one second before keepLimitTime as the inclusive end
			// removes everything strictly earlier and keeps keepLimitTime itself. Example: keeping
			// 10:00:00 clears up to 09:59:59.
			return Clear(null, keepLimitTime.AddSeconds(-1));
		}

		/// <summary>
		/// #Removes elements (and their values) of the collection in the given interval.
		/// </summary>
		/// <param name="startTime">
		/// #The start time to delete (inclusive).
		/// </param>
		/// <param name="endTime">
		/// #The end time to delete (inclusive).
		/// </param>
		/// <returns>
		/// #The number of deleted values.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public int Clear(DateTime? startTime, DateTime? endTime)
		{
			ValidationHelper.IsUtcDateTime(startTime, "startTime");
			ValidationHelper.HasNoMillisecond(startTime, "startTime");
			ValidationHelper.IsUtcDateTime(endTime, "endTime");
			ValidationHelper.HasNoMillisecond(endTime, "endTime");

			ContractReboot.Requires(!startTime.HasValue || !endTime.HasValue || startTime.Value <= endTime.Value, null);

			int firstIndex;
			int lastIndex;

			if (startTime.HasValue)
			{
				// Both ends are inclusive, and null means open. A start with no exact bucket moves
				// to the next later bucket; an end with no exact bucket moves to the next earlier
				// one.
				firstIndex = Find(startTime.Value.Ticks);
				if (firstIndex < 0)
					firstIndex = ~firstIndex;
			}
			else
			{
				firstIndex = 0;
			}

			if (endTime.HasValue)
			{
				lastIndex = Find(endTime.Value.Ticks);
				if (lastIndex < 0)
					lastIndex = ~lastIndex - 1;
			}
			else
			{
				lastIndex = this.values.Count - 1;
			}

			// Example: buckets 10:00, 10:05, 10:10 and range 10:01 to 10:09 give first 1 and last
			// 1, removing only 10:05. A range between buckets, 10:01 to 10:04, gives first 1 and
			// last 0, so nothing is counted and RemoveRange removes zero items.
			int deletedValuesCount = 0;
			for (int i = firstIndex; firstIndex <= i && i <= lastIndex; i++)
				deletedValuesCount += this.values[i].Values.Count;

			this.count -= deletedValuesCount;
			this.values.RemoveRange(firstIndex, lastIndex - firstIndex + 1);
			return deletedValuesCount;
		}

		/// <summary>
		/// #Gets the time just before the specified time.
		/// </summary>
		/// <param name="time">
		/// #The time.
		/// </param>
		/// <returns>
		/// #The time just before the specified <paramref name="time"/> or null if not found.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public DateTime? GetTimeBefore(DateTime time)
		{
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");

			// An exact match returns time itself. Otherwise it returns the nearest earlier time,
			// or null when none is earlier, including when the collection is empty.
			int index = Find(time.Ticks);
			if (index < 0)
			{
				index = ~index;
				if (index == 0)
					return null;

				index--;
			}

			return this.values[index].Time;
		}

		/// <summary>
		/// #Gets the time just after the specified time.
		/// </summary>
		/// <param name="time">
		/// #The time.
		/// </param>
		/// <returns>
		/// #The time just after the specified <paramref name="time"/> or null if not found.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public DateTime? GetTimeAfter(DateTime time)
		{
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");

			// Same rule forward: an exact match returns time itself. Otherwise it returns the
			// nearest later time, or null.
			int index = Find(time.Ticks);
			if (index < 0)
			{
				index = ~index;
				if (index == this.values.Count)
					return null;
			}

			return this.values[index].Time;
		}

		/// <summary>
		/// #Gets the values at the specified time.
		/// </summary>
		/// <param name="time">
		/// #The time for which to get values.
		/// </param>
		/// <returns>
		/// #The list of values at the specified time.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public IEnumerable<TValue> GetValues(DateTime time)
		{
			// This is an iterator, so validation runs only when enumeration starts. The same holds
			// for GetValuesAfter and GetValuesBefore.
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");

			long ticks = time.Ticks;
			TimeValuesEnumerator timeValuesEnumerator = new TimeValuesEnumerator(this, ticks);

			// The enumerator starts at the first bucket at or after time. Stopping at the first
			// different tick therefore yields nothing when no bucket matches exactly.
			while (timeValuesEnumerator.MoveNext())
			{
				if (timeValuesEnumerator.CurrentTicks != ticks)
					yield break;

				yield return timeValuesEnumerator.Current;
			}
		}

		/// <summary>
		/// #Gets the values after the specified inclusive time.
		/// </summary>
		/// <param name="time">
		/// #The time.
		/// </param>
		/// <returns>
		/// #The list of values after the specified <paramref name="time"/>.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public IEnumerable<TValue> GetValuesAfter(DateTime time)
		{
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");

			// Includes time. Values come in ascending time, and within one time in comparer order.
			TimeValuesEnumerator timeValuesEnumerator = new TimeValuesEnumerator(this, time.Ticks);
			while (timeValuesEnumerator.MoveNext())
				yield return timeValuesEnumerator.Current;
		}

		/// <summary>
		/// #Gets the values before the specified inclusive time.
		/// </summary>
		/// <param name="time">
		/// #The time.
		/// </param>
		/// <returns>
		/// #The list of values before the specified <paramref name="time"/>.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// #The value cannot be out of utc time range.
		/// </exception>
		public IEnumerable<TValue> GetValuesBefore(DateTime time)
		{
			ValidationHelper.IsUtcDateTime(time, "time");
			ValidationHelper.HasNoMillisecond(time, "time");

			// Includes time. Values come in descending time, and within one time in reverse
			// comparer order.
			TimeValuesEnumerator timeValuesEnumerator = new TimeValuesEnumerator(this, time.Ticks);
			while (timeValuesEnumerator.MovePrevious())
				yield return timeValuesEnumerator.Current;
		}

		/// <summary>
		/// #Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// #A System.Collections.Generic.IEnumerator&lt;T&gt; that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<TValue> GetEnumerator()
		{
			// The enumerator reads the live bucket list with no version check, so the collection
			// must not change during enumeration.
			return GetValuesAfter(DateTimeHelper.UtcMinValueInSeconds).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private int Find(long ticks)
		{
			int comparison;
			int middle;
			int left = 0;
			int right = values.Count - 1;

			while (left <= right)
			{
				// Adding half the distance to left avoids the int overflow that left + right could
				// reach.
				middle = left + ((right - left) >> 1);
				comparison = this.values[middle].Ticks.CompareTo(ticks);
				if (comparison == 0)
					return middle;
				if (comparison < 0)
				{
					left = middle + 1;
					continue;
				}
				else
				{
					right = middle - 1;
				}
			}
			// Always negative here: the complement of the insertion point. Example: for ticks 10,
			// 20, 30, a search for 25 returns ~2 = -3.
			return ~left;
		}

		[ContractInvariantMethod]
		private void Invariant()
		{
		}

		#region Classes privées
		/// <summary>
		/// Holds every value sharing one tick value, sorted by the collection's comparer. Values is
		/// a read-only view of the live list.
		/// </summary>
		private sealed class TimeValues
		{
			private readonly long ticks;
			private readonly List<TValue> valuesList;
			private readonly ReadOnlyCollection<TValue> values;
			private readonly TimeValuesCollection<TValue> collection;

			public TimeValues(long ticks, TimeValuesCollection<TValue> collection)
			{
				ValidationHelper.IsGreaterOrEqualThan(ticks, 0);
				ValidationHelper.IsNotNull(collection, "collection");

				this.ticks = ticks;
				this.collection = collection;
				this.valuesList = new List<TValue>();
				this.values = new ReadOnlyCollection<TValue>(this.valuesList);
			}

			public long Ticks
			{
				get { return this.ticks; }
			}

			public DateTime Time
			{
				get { return new DateTime(this.ticks, DateTimeKind.Utc); }
			}

			public ReadOnlyCollection<TValue> Values
			{
				get { return this.values; }
			}

			public void Add(TValue value)
			{
				// For equal values BinarySearch returns any matching index. The order among values
				// the comparer ranks equal is therefore not insertion order.
				int index = this.valuesList.BinarySearch(value, this.collection.comparer);
				if (index < 0)
					index = ~index;

				this.valuesList.Insert(index, value);
			}

			public void Remove(TValue value)
			{
				// Removes the first value equal by default equality, not by the comparer.
				this.valuesList.Remove(value);
			}
		}

		private sealed class TimeValuesEnumerator
		{
			private readonly TimeValuesCollection<TValue> collection;
			private IList<TValue> currentValues;
			private int currentTimeVectorIndex;
			private int currentValuesIndex;

			public TimeValuesEnumerator(TimeValuesCollection<TValue> collection, long ticks)
			{
				ValidationHelper.IsNotNull(collection, "collection");

				this.collection = collection;
				// This is either an exact bucket index or the complement of the insertion point,
				// resolved on the first move. An exact match is the start in both directions,
				// which makes time inclusive.
				this.currentTimeVectorIndex = this.collection.Find(ticks);
			}

			public long CurrentTicks
			{
				// Valid only after MoveNext or MovePrevious has returned true.
				get { return this.collection.values[this.currentTimeVectorIndex].Ticks; }
			}

			public TValue Current
			{
				get { return this.currentValues[this.currentValuesIndex]; }
			}

			public bool MoveNext()
			{
				if (this.currentValues == null)
				{
					// The complement gives the first bucket after time.
					if (currentTimeVectorIndex < 0)
						this.currentTimeVectorIndex = ~this.currentTimeVectorIndex;

					if (currentTimeVectorIndex == this.collection.values.Count)
						return false;

					this.currentValues = this.collection.values[this.currentTimeVectorIndex].Values;
					// Set to -1 so the increment below lands on 0.
					this.currentValuesIndex = -1;
				}

				this.currentValuesIndex++;

				if (this.currentValuesIndex == this.currentValues.Count)
				{
					// On passe à l'ensemble de valeurs suivant.
					if (!MoveNextTimeValues())
						return false;
				}

				return true;
			}

			public bool MovePrevious()
			{
				if (this.currentValues == null)
				{
					// The complement minus one gives the last bucket before time. A result of -1
					// means there is none.
					if (currentTimeVectorIndex < 0)
						this.currentTimeVectorIndex = ~this.currentTimeVectorIndex - 1;

					if (currentTimeVectorIndex == -1)
						return false;

					this.currentValues = this.collection.values[this.currentTimeVectorIndex].Values;
					// Set to Count so the decrement below lands on the last value.
					this.currentValuesIndex = this.currentValues.Count;
				}

				this.currentValuesIndex--;

				if (this.currentValuesIndex == -1)
				{
					// On passe à l'ensemble de valeurs précédant.
					if (!MovePreviousTimeValues())
						return false;
				}

				return true;
			}

			private bool MoveNextTimeValues()
			{
				this.currentTimeVectorIndex++;
				if (this.currentTimeVectorIndex == this.collection.values.Count)
					return false;

				this.currentValues = this.collection.values[this.currentTimeVectorIndex].Values;
				// Index 0 is valid without a check because buckets are never empty.
				this.currentValuesIndex = 0;
				return true;
			}

			private bool MovePreviousTimeValues()
			{
				this.currentTimeVectorIndex--;
				if (this.currentTimeVectorIndex == -1)
					return false;

				this.currentValues = this.collection.values[this.currentTimeVectorIndex].Values;
				this.currentValuesIndex = this.currentValues.Count - 1;
				return true;
			}
		}
		#endregion
	}
}
