/*
 * Computes occurrences every N hours in a given time zone, where N is the integer value of the
 * HourRecurringPeriodValue, shifted by an offset. GetNext and GetPrevious share one scheme. Each
 * converts the UTC input to local time, rounds it to the period with DateTimeHelper.Round and adds
 * the offset. It then steps one period at a time until the candidate is strictly past the input in
 * the wanted direction, and converts back to UTC.
 */
using System.Globalization;

namespace FendaVia.Renrivan;

public sealed class HourRecurringPeriod : RecurringPeriod
{
    private readonly TimeSpan offset;
    private readonly HourRecurringPeriodValue value;

    /// <summary>
    /// This constructor leaves the offset at zero, so occurrences sit on the rounded period
    /// boundaries.
    /// </summary>
    public HourRecurringPeriod(HourRecurringPeriodValue value)
    {
        ValidationHelper.IsDefined(value, nameof(value));
        this.value = value;
    }

    public HourRecurringPeriod(HourRecurringPeriodValue periodValue, TimeSpan offset)
    {
        ValidationHelper.IsDefined(periodValue, nameof(periodValue));
        // The offset must be shorter than one period. For example, a 6-hour value accepts offsets
        // only below 06:00.
        ValidationHelper.IsLessThan(offset, TimeSpan.FromHours((int)periodValue));

        this.value = periodValue;
        this.offset = offset;
    }

    public TimeSpan Offset
    {
        get { return this.offset; }
    }

    public HourRecurringPeriodValue Value
    {
        get
        {
            return this.value;
        }
    }

    public override LocalizableString DisplayName
    {
        get
        {
            return LocalizableString.FromFormat(
                CultureInfo.CurrentCulture,
                RecurringPeriodResourcesUI.HoursRecurringPeriod,
                (int)this.value,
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
        // Worked example: period 6h, offset 01:00, local 14:30. If rounding gives 12:00, the
        // candidate 13:00 is not after 14:30, so one step yields 19:00.
        var timeSpan = TimeSpan.FromHours((int)this.value);
        DateTime roundDate = DateTimeHelper.Round(localDate, timeSpan);
        roundDate = roundDate.Add(this.offset);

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
        var timeSpan = TimeSpan.FromHours((int)this.value);
        DateTime roundDate = DateTimeHelper.Round(localDate, timeSpan);
        roundDate = roundDate.Add(this.offset);

        // The loop steps back until the candidate is strictly earlier, so an input exactly on an
        // occurrence returns the one a full period before it.
        while (roundDate >= localDate)
        {
            roundDate = roundDate.Add(-timeSpan);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(roundDate, timeZoneInfo, false);
    }
}
