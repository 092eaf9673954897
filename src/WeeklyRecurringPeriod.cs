namespace FendaVia.Renrivan;

using System;

/// <summary>
/// The WeeklyRecurringPeriod is an recurring period that occurs each specified days of the week at specified offsets in every fixed weeks.
/// </summary>
public sealed class WeeklyRecurringPeriod : RecurringPeriod
{
    private readonly WeeklyDayOffset offsetDayOfWeek;
    private readonly TimeSpan offsetTime;
    private readonly WeeklyRecurringPeriodValue value;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="WeeklyRecurringPeriod"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="offsetDayOfWeek">The offset day of week.</param>
    /// <param name="offsetTime">The offset time.</param>
    public WeeklyRecurringPeriod(WeeklyRecurringPeriodValue value, WeeklyDayOffset offsetDayOfWeek, TimeSpan offsetTime) {
        ValidationHelper.IsDefined(value, nameof(value));        
        ValidationHelper.IsDefined(offsetDayOfWeek, nameof(offsetDayOfWeek));
        // The time must be under one day, so the day-of-week shift decides the weekday and the
        // time cannot spill into the next day.
        ValidationHelper.IsLessThan(offsetTime, new TimeSpan(1, 0, 0, 0));
        
        this.value = value;
        this.offsetTime = offsetTime;
        this.offsetDayOfWeek = offsetDayOfWeek;
    }
    
    /// <summary>
    /// Gets the day of week offset.
    /// </summary>
    public WeeklyDayOffset OffsetDayOfWeek {
        get { return this.offsetDayOfWeek; }
    }

    /// <summary>
    /// Gets the time offset.
    /// </summary>
    public TimeSpan OffsetTime {
        get { return this.offsetTime; }
    }
    
    /// <summary>
    /// Gets the value.
    /// </summary>
    public WeeklyRecurringPeriodValue Value {
        get { return this.value; }
    }
    
    /// <inheritdoc />
    public override LocalizableString DisplayName {
        get { return LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, RecurringPeriodResourcesUI.WeeklyRecurringPeriod, (int)this.value, this.offsetDayOfWeek.GetDisplayValue(), this.offsetTime.Hours, this.offsetTime.Minutes, this.offsetTime.Seconds); }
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
        var delta = TimeSpan.FromDays(7 * (int)this.value);
        // Rounding to a multiple of 7 days sets which week in each cycle is active, as defined by
        // DateTimeHelper.Round.
        var round = DateTimeHelper.Round(local, delta);
        // Adding 7 before the modulo keeps the shift in 0..6 when the target weekday comes earlier
        // in the week: target 1, current 5 gives (7 + 1 - 5) % 7 = 3 days forward.
        var daysOffset = (7 + (int)this.offsetDayOfWeek - (int)round.DayOfWeek) % 7;

        round = round.AddDays(daysOffset);
        round = round.Add(this.offsetTime);

        // Steps whole cycles so every trigger stays on the chosen weekday and time, until strictly
        // after the reference.
        while (round <= local) {
            round = round.Add(delta);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, true);
    }    
    
    /// <inheritdoc />
    public override DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo) {
        ValidationHelper.IsUtcDateTime(date, "date");
        ValidationHelper.IsNotNull(timeZoneInfo, "timeZoneInfo");

        var local = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var delta = TimeSpan.FromDays(7 * (int)this.value);
        var round = DateTimeHelper.Round(local, delta);
        var daysOffset = (7 + (int)this.offsetDayOfWeek - (int)round.DayOfWeek) % 7;

        round = round.AddDays(daysOffset);
        round = round.Add(this.offsetTime);

        // Steps back whole cycles until strictly before the reference.
        while (round >= local) {
            round = round.Add(-delta);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, false);
    }
}
