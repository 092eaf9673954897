namespace FendaVia.Renrivan;

using System;

/// <summary>
/// The MonthlyRecurringPeriod is an recurring period that occurs each specified days in every fixed months at specified times.
/// </summary>
public sealed class MonthlyRecurringPeriod : RecurringPeriod
{
    private readonly TimeSpan offsetTime;
    private readonly RecurringPeriodDayOffset offsetDay;
    private readonly MonthlyRecurringPeriodValue value;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MonthlyRecurringPeriod"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="offsetDay">The offset day.</param>
    /// <param name="offsetTime">The offset time.</param>
    public MonthlyRecurringPeriod(MonthlyRecurringPeriodValue value, RecurringPeriodDayOffset offsetDay, TimeSpan offsetTime) {
        ValidationHelper.IsDefined(value, nameof(value));
        ValidationHelper.IsDefined(offsetDay, nameof(offsetDay));

        this.value = value;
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
    /// Gets the value.
    /// </summary>
    public MonthlyRecurringPeriodValue Value {
        get { return this.value; }
    }
    
    /// <inheritdoc />
    public override LocalizableString DisplayName {
        get {
            var offsetDay = $"{(int)this.offsetDay}";

            if (this.offsetDay == RecurringPeriodDayOffset.LastDay) {
                offsetDay = RecurringPeriodResourcesUI.LastDay;
            }

            return LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentUICulture, RecurringPeriodResourcesUI.MonthlyRecurringPeriod, (int)this.value, offsetDay, this.offsetTime);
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
        // Months are grouped from January: with a value of 3, months 1, 4, 7 and 10 start a group,
        // so May gives (5 - 1) % 3 = 1 and moves back to April.
        var month = (local.Month - 1) % (int)this.Value;
        var fixedMonth = local.AddMonths(-month);
        var round = this.GetTrigger(fixedMonth);

        // The day is recomputed from the configured day for each target month, so LastDay comes
        // back to the month's end after a shorter month.
        while (round <= local) {
            // Each step moves a whole group of months, so triggers stay on the group-start months
            // chosen above.
            fixedMonth = fixedMonth.AddMonths((int)this.Value);
            round = this.GetTrigger(fixedMonth);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, true);
    }

    /// <inheritdoc />
    public override DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo) {
        ValidationHelper.IsUtcDateTime(date, "date");
        ValidationHelper.IsNotNull(timeZoneInfo, "timeZoneInfo");

        var local = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var month = (local.Month - 1) % (int)this.Value;
        var fixedMonth = local.AddMonths(-month);
        var round = this.GetTrigger(fixedMonth);

        while (round >= local) {
            // Walks back whole groups until the trigger is strictly before the reference.
            fixedMonth = fixedMonth.AddMonths(-(int)this.Value);
            round = this.GetTrigger(fixedMonth);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, false);
    }

    private DateTime GetTrigger(DateTime month) {
        // Clamps the day to the month's length, so day 31 in a 30-day month becomes the 30th, and
        // LastDay takes the month's own last day when its value exceeds every month length.
        var day = Math.Min((int)this.offsetDay, DateTime.DaysInMonth(month.Year, month.Month));
        var monthDay = new DateTime(month.Year, month.Month, day, 0, 0, 0, DateTimeKind.Local);
        return monthDay.Add(this.OffsetTime);
    }
}
