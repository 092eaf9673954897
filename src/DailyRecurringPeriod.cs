/*
 * Computes daily occurrences at a fixed time of day in a given time zone. GetNext and GetPrevious
 * share one scheme. Each converts the UTC input to local time, rounds it to a day with
 * DateTimeHelper.Round and adds the offset. It then steps whole days until the candidate lies
 * strictly after or before the input, and converts the result back to UTC. The parameterless
 * constructor leaves the offset at zero, so occurrences fall on the rounded day boundary.
 */
using System.Globalization;

namespace FendaVia.Renrivan;

public sealed class DailyRecurringPeriod : RecurringPeriod
{
    private readonly TimeSpan offset;

    public DailyRecurringPeriod()
    {
    }

    public DailyRecurringPeriod(TimeSpan offset)
    {
        // The offset must be shorter than one day, so each occurrence stays within its rounded
        // day.
        ValidationHelper.IsLessThan(offset, TimeSpan.FromDays(1));
        this.offset = offset;
    }

    public TimeSpan Offset
    {
        get { return this.offset; }
    }

    public override LocalizableString DisplayName
    {
        get
        {
            return LocalizableString.FromFormat(
                CultureInfo.CurrentCulture,
                RecurringPeriodResourcesUI.DailyRecurringPeriod,
                this.offset.Hours,
                this.offset.Minutes,
                this.offset.Seconds);
        }
    }

    public override TResult Accept<TResult>(IRecurringPeriodVisitor<TResult> visitor)
    {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));
        return visitor.Visit(this);
    }

    public override DateTime GetNext(DateTime date, TimeZoneInfo timeZoneInfo)
    {
        ValidationHelper.IsUtcDateTime(date, nameof(date));
        ValidationHelper.IsNotNull(timeZoneInfo, nameof(timeZoneInfo));

        DateTime localDate = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var timeSpan = TimeSpan.FromDays(1);
        DateTime roundDate = DateTimeHelper.Round(localDate, timeSpan);
        roundDate = roundDate.Add(this.offset);

        // The comparison is strict, so an input exactly on an occurrence returns the next day's.
        // For example, with offset 06:00 and local time 06:00, rounding gives midnight, the
        // candidate equals the input, and one step gives 06:00 the next day.
        while (roundDate <= localDate)
        {
            roundDate = roundDate.Add(timeSpan);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(roundDate, timeZoneInfo, true);
    }

    public override DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo)
    {
        ValidationHelper.IsUtcDateTime(date, nameof(date));
        ValidationHelper.IsNotNull(timeZoneInfo, nameof(timeZoneInfo));

        DateTime localDate = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var timeSpan = TimeSpan.FromDays(1);
        DateTime roundDate = DateTimeHelper.Round(localDate, timeSpan);
        roundDate = roundDate.Add(this.offset);

        // This mirrors GetNext. The loop steps back until the candidate is strictly earlier, so an
        // input exactly on an occurrence returns the previous day's.
        while (roundDate >= localDate)
        {
            roundDate = roundDate.Add(-timeSpan);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(roundDate, timeZoneInfo, false);
    }
}
