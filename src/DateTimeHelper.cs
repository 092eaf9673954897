using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Helpers for <see cref="DateTime"/> values.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// The round-trip ISO 8601 format.
        /// </summary>
        public const string Iso8601Format = "o";

        /// <summary>
        /// <see cref="DateTime.MinValue"/> with the <see cref="DateTimeKind.Utc"/> kind.
        /// </summary>
        public static readonly DateTime UtcMinValue = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);

        /// <summary>
        /// <see cref="UtcMinValue"/>, which has no part smaller than a second.
        /// </summary>
        public static readonly DateTime UtcMinValueInSeconds = UtcMinValue;

        /// <summary>
        /// Rounds the date down to a multiple of the span, counted from <see cref="DateTime.MinValue"/>, keeping its kind.
        /// </summary>
        public static DateTime Round(DateTime dateTime, TimeSpan span)
        {
            return new DateTime(dateTime.Ticks - dateTime.Ticks % span.Ticks, dateTime.Kind);
        }

        /// <summary>
        /// Drops the part of the date smaller than a second, keeping its kind.
        /// </summary>
        public static DateTime RoundToSeconds(this DateTime dateTime)
        {
            return Round(dateTime, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Drops the part of the date smaller than a millisecond, keeping its kind.
        /// </summary>
        public static DateTime RoundToMilliseconds(DateTime dateTime)
        {
            return Round(dateTime, TimeSpan.FromMilliseconds(1));
        }

        /// <summary>
        /// Adds the span to the date, stopping at <see cref="DateTime.MaxValue"/>.
        /// </summary>
        public static DateTime AddWithoutExceedMaxValue(DateTime dateTime, TimeSpan span)
        {
            return DateTime.MaxValue - dateTime <= span
                ? DateTime.SpecifyKind(DateTime.MaxValue, dateTime.Kind)
                : dateTime.Add(span);
        }

        /// <summary>
        /// Tells whether the date has a part smaller than a second.
        /// </summary>
        public static bool HasMilliseconds(DateTime dateTime)
        {
            return dateTime.Ticks % TimeSpan.TicksPerSecond != 0;
        }
    }
}
