using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Compares values.
    /// </summary>
    public static class ComparisonHelper
    {
        /// <summary>
        /// Gets the greater of two values; the first one when they are equal.
        /// </summary>
        public static T Max<T>(T first, T second)
            where T : IComparable<T>
        {
            return first.CompareTo(second) >= 0 ? first : second;
        }

        /// <summary>
        /// Gets the smaller of two values; the first one when they are equal.
        /// </summary>
        public static T Min<T>(T first, T second)
            where T : IComparable<T>
        {
            return first.CompareTo(second) <= 0 ? first : second;
        }
    }
}
