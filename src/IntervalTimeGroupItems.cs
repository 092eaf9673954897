using System.Collections.Generic;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// The items that fall into one interval of time.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public sealed class IntervalTimeGroupItems<T>
    {
        public IntervalTimeGroupItems(IntervalTime interval, IReadOnlyList<IntervalTimeGroupItem<T>> items)
        {
            this.Interval = interval;
            this.Items = items;
        }

        /// <summary>
        /// Gets the interval of the group.
        /// </summary>
        public IntervalTime Interval { get; }

        /// <summary>
        /// Gets the items of the group.
        /// </summary>
        public IReadOnlyList<IntervalTimeGroupItem<T>> Items { get; }
    }

    /// <summary>
    /// An item with the part of its interval that falls into a group.
    /// </summary>
    /// <typeparam name="T">The type of the item.</typeparam>
    public sealed class IntervalTimeGroupItem<T>
    {
        public IntervalTimeGroupItem(T item, FiniteIntervalTime interval)
        {
            this.Item = item;
            this.Interval = interval;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        public T Item { get; }

        /// <summary>
        /// Gets the part of the item's interval inside the group.
        /// </summary>
        public FiniteIntervalTime Interval { get; }
    }
}
