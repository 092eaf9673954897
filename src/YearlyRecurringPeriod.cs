/*
 * Computes one yearly instant, a fixed month, day and time of day, relative to a UTC reference.
 * Both search methods convert the reference into the given time zone and build this year's
 * candidate with GetDayOffset. They then move a year at a time, forward or backward, until the
 * candidate is strictly past the reference, and convert it back to UTC. The day is recomputed for
 * every year tried, so a last-day setting follows leap years.
 */
namespace FendaVia.Renrivan;

using System;

/// <summary>
/// The YearlyRecurringPeriod is an recurring period that occurs at specified days and times of specified months each year.
/// </summary>
public sealed class YearlyRecurringPeriod : RecurringPeriod
{
    /// <summary>
    /// This can be the LastDay member, which is resolved per year by GetDayOffset rather than used
    /// as a day number.
    /// </summary>
    private readonly RecurringPeriodDayOffset offsetDay;
    private readonly Month offsetMonth;
    private readonly TimeSpan offsetTime;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="YearlyRecurringPeriod"/> class.
    /// </summary>
    /// <param name="offsetMonth">The offset month.</param>
    /// <param name="offsetDay">The offset day.</param>
    /// <param name="offsetTime">The offset time.</param>
    public YearlyRecurringPeriod(Month offsetMonth, RecurringPeriodDayOffset offsetDay, TimeSpan offsetTime) {
        ValidationHelper.IsDefined(offsetMonth, nameof(offsetMonth));
        ValidationHelper.IsDefined(offsetDay, nameof(offsetDay));

        this.offsetMonth = offsetMonth;
        this.offsetDay = offsetDay;
        this.offsetTime = offsetTime;
    }

    /// <summary>
    /// Gets the time offset.
    /// </summary>
    public TimeSpan OffsetTime {
        get { return this.offsetTime; }
    }
    
    /// <summary>
    /// Gets the day offset.
    /// </summary>
    public RecurringPeriodDayOffset OffsetDay {
        get { return this.offsetDay; }
    }
    
    /// <summary>
    /// Gets the month offset.
    /// </summary>
    public Month OffsetMonth {
        get { return this.offsetMonth; }
    }
    
    /// <inheritdoc />
    public override LocalizableString DisplayName {
        get {
            // A numeric day is shown as its number, and LastDay is replaced by the localized
            // resource text.
            var offsetDay = $"{(int)this.offsetDay}";

            if (this.offsetDay == RecurringPeriodDayOffset.LastDay) {
                offsetDay = RecurringPeriodResourcesUI.LastDay;
            }

            // Only the hours, minutes and seconds of offsetTime are passed to the format, so any
            // whole-day part of the span does not appear in the name.
            return LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, RecurringPeriodResourcesUI.YearlyRecurringPeriod, this.offsetMonth.GetDisplayValue(), offsetDay, this.offsetTime.Hours, this.offsetTime.Minutes, this.offsetTime.Seconds);
        }
    }
    
    /// <inheritdoc />
    public override TResult Accept<TResult>(IRecurringPeriodVisitor<TResult> visitor) {
        ValidationHelper.IsNotNull(visitor, nameof(visitor));

        return visitor.Visit(this);
    }

    /// <inheritdoc />
    public override DateTime GetNext(DateTime date, TimeZoneInfo timeZoneInfo) {
        ValidationHelper.IsUtcDateTime(date, "date");
        ValidationHelper.IsNotNull(timeZoneInfo, "timeZoneInfo");

        var local = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        // The candidate for the reference's own year comes first; it may be before or after local.
        var day = this.GetDayOffset(local.Year, this.offsetMonth, this.offsetDay);
        var monthDay = new DateTime(local.Year, (int)this.offsetMonth, day, 0, 0, 0, DateTimeKind.Local);
        var round = monthDay.Add(this.offsetTime);
        var n = 1;

        // Each pass builds year local.Year + n, so the loop stops at the first year whose
        // candidate is strictly later than local. With 1 March 08:00 and local 10 May 2024, the
        // 2024 candidate is too early, so the result is 1 March 2025 08:00.
        while (round <= local) {
            // The day is recomputed for the new year because LastDay in February depends on
            // whether that year is a leap year.
            day = this.GetDayOffset(local.Year + n, this.offsetMonth, this.offsetDay);
            round = new DateTime(local.Year + n, (int)this.offsetMonth, day, 0, 0, 0, DateTimeKind.Local);
            round = round.Add(this.offsetTime);

            n++;
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, true);
    }

    /// <inheritdoc />
    public override DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo) {
        ValidationHelper.IsUtcDateTime(date, "date");
        ValidationHelper.IsNotNull(timeZoneInfo, "timeZoneInfo");

        var local = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var day = this.GetDayOffset(local.Year, this.offsetMonth, this.offsetDay);
        var monthDay = new DateTime(local.Year, (int)this.offsetMonth, day, 0, 0, 0, DateTimeKind.Local);
        var round = monthDay.Add(this.offsetTime);
        var n = 1;

        // This mirrors GetNext and stops at the first year whose candidate is strictly earlier.
        // With the last day of February at 00:00 and local 10 February 2024, the 2024 candidate of
        // 29 February is too late, so the result is 28 February 2023.
        while (round >= local) {
            day = this.GetDayOffset(local.Year - n, this.offsetMonth, this.offsetDay);
            round = new DateTime(local.Year - n, (int)this.offsetMonth, day, 0, 0, 0, DateTimeKind.Local);
            round = round.Add(this.offsetTime);

            n++;
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, false);
    }
    
    /// <summary>
    /// Turns the day setting into a calendar day for one year and month. Numeric values are
    /// returned as given, while LastDay becomes that month's length. For February this gives 29 in
    /// 2024 and 28 in 2023.
    /// </summary>
    private int GetDayOffset(int year, Month monthOffset, RecurringPeriodDayOffset dayOffset) {
        var day = (int)dayOffset;
        
        if (dayOffset == RecurringPeriodDayOffset.LastDay) {
            day = DateTime.DaysInMonth(year, (int)monthOffset);
        }
        
        return day;
    }
}
