using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// An interval of time; a null start or end leaves the interval open on that side.
    /// </summary>
    public sealed class IntervalTime
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntervalTime"/> class.
        /// </summary>
        /// <param name="start">The start, or null for no start.</param>
        /// <param name="end">The end, or null for no end.</param>
        public IntervalTime(DateTime? start, DateTime? end)
        {
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Gets the start; null when the interval has none.
        /// </summary>
        public DateTime? Start { get; }

        /// <summary>
        /// Gets the end; null when the interval has none.
        /// </summary>
        public DateTime? End { get; }

        private DateTime LowerBound => this.Start ?? DateTime.MinValue;

        private DateTime UpperBound => this.End ?? DateTime.MaxValue;

        /// <summary>
        /// Tells whether the two intervals share more than a boundary.
        /// </summary>
        public bool OverlapsWith(IntervalTime other)
        {
            ValidationHelper.IsNotNull(other, nameof(other));

            return this.LowerBound < other.UpperBound && other.LowerBound < this.UpperBound;
        }

        /// <summary>
        /// Tells whether the two intervals share at least one instant, a boundary included.
        /// </summary>
        public bool IntersectsWith(IntervalTime other)
        {
            ValidationHelper.IsNotNull(other, nameof(other));

            return this.LowerBound <= other.UpperBound && other.LowerBound <= this.UpperBound;
        }

        /// <summary>
        /// Tells whether the other interval lies inside this one, both ends included.
        /// </summary>
        public bool Contains(IntervalTime other)
        {
            ValidationHelper.IsNotNull(other, nameof(other));

            return this.LowerBound <= other.LowerBound && other.UpperBound <= this.UpperBound;
        }
    }
}
