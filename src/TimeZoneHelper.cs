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
            // Offsets are read from UTC instants only: those in force a day before and a day after. Each one whose
            // instant really has it stands (two for an ambiguous time); none stands for a skipped time, which lies
            // between the offsets in force before and after the change.
            var around = new[] { -1, 1 }.Select(days => timeZone.GetUtcOffset(DateTime.SpecifyKind(wallClock.AddDays(days), DateTimeKind.Utc))).ToArray();
            var offsets = around.Where(candidate => timeZone.GetUtcOffset(DateTime.SpecifyKind(wallClock - candidate, DateTimeKind.Utc)) == candidate).ToArray();

            if (offsets.Length == 0)
                offsets = around;

            // The smaller offset gives the later instant.
            var offset = next ? offsets.Min() : offsets.Max();

            return DateTime.SpecifyKind(wallClock - offset, DateTimeKind.Utc);
        }
    }
}
