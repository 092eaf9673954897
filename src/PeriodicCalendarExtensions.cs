/*
 * Lazily lists a calendar's period boundaries between startTime and endTime. It uses GetCurrent to
 * find the boundary at or before startTime and GetNext to walk forward. Both times must be UTC
 * with no milliseconds.
 */
namespace FendaVia.Renrivan;

public static class PeriodicCalendarExtensions
{
    public static IEnumerable<DateTime> CreatePeriodicSequenceTime(
        this IPeriodicCalendar calendar,
        DateTime startTime,
        DateTime endTime,
        bool includeIncompleteLastPeriod)
    {
        ValidationHelper.IsNotNull(calendar, nameof(calendar));
        ValidationHelper.IsUtcDateTime(startTime, nameof(startTime));
        ValidationHelper.HasNoMillisecond(startTime, nameof(startTime));
        ValidationHelper.IsUtcDateTime(endTime, nameof(endTime));
        ValidationHelper.HasNoMillisecond(endTime, nameof(endTime));

        DateTime currentTime = calendar.GetCurrent(startTime);

        // A boundary earlier than startTime is skipped, so the sequence never starts before
        // startTime.
        if (currentTime < startTime)
        {
            currentTime = calendar.GetNext(currentTime);
        }

        while (currentTime <= endTime)
        {
            yield return currentTime;
            currentTime = calendar.GetNext(currentTime);
        }

        // After the loop, currentTime is the first boundary past endTime. It is added only when
        // the period ending there began before endTime, meaning endTime falls inside an unfinished
        // period.
        if (includeIncompleteLastPeriod && calendar.GetCurrent(currentTime.AddSeconds(-1)) < endTime)
        {
            yield return currentTime;
        }
    }
}
