using System;
using System.Linq;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Converts times between UTC and the wall-clock time of a time zone.
    /// </summary>
    public static class TimeZoneHelper
    {
        /// <summary>
        /// Converts a UTC time to the wall-clock time of the time zone, with the <see cref="DateTimeKind.Local"/> kind.
        /// </summary>
        /// <param name="utc">The UTC time.</param>
        /// <param name="timeZone">The time zone.</param>
        public static DateTime ConvertTimeFromUtcToLocal(this DateTime utc, TimeZoneInfo timeZone)
        {
            ValidationHelper.IsNotNull(timeZone, nameof(timeZone));

            return DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(utc, timeZone), DateTimeKind.Local);
        }

        /// <summary>
        /// Converts a wall-clock time of the time zone to UTC, whatever the kind of <paramref name="local"/>.
        /// </summary>
        /// <param name="local">The wall-clock time.</param>
        /// <param name="timeZone">The time zone.</param>
        /// <param name="next">
        /// <c>true</c> to take the later instant when the time is ambiguous (its second occurrence) or skipped
        /// (moved forward by the gap); <c>false</c> to take the earlier one.
        /// </param>
        public static DateTime ConvertTimeToUtcWithDaylightSavings(this DateTime local, TimeZoneInfo timeZone, bool next)
        {
            ValidationHelper.IsNotNull(timeZone, nameof(timeZone));

            var wallClock = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
            TimeSpan[] offsets;

            if (timeZone.IsAmbiguousTime(wallClock))
                offsets = timeZone.GetAmbiguousTimeOffsets(wallClock);
            else if (timeZone.IsInvalidTime(wallClock))
                // A skipped time lies between the offsets in force before and after the change.
                offsets = new[] { timeZone.GetUtcOffset(wallClock.AddDays(-1)), timeZone.GetUtcOffset(wallClock.AddDays(1)) };
            else
                offsets = new[] { timeZone.GetUtcOffset(wallClock) };

            // The smaller offset gives the later instant.
            var offset = next ? offsets.Min() : offsets.Max();

            return DateTime.SpecifyKind(wallClock - offset, DateTimeKind.Utc);
        }
    }
}
