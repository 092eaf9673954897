namespace FendaVia.Renrivan;

using System;

/// <summary>
/// The MinuteRecurringPeriod is an recurring period that occurs each specified minutes.
/// </summary>
/// <remarks>
/// The offset is in seconds.
/// </remarks>
public sealed class MinuteRecurringPeriod : RecurringPeriod
{
    private readonly int offset;
    private readonly MinuteRecurringPeriodValue value;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MinuteRecurringPeriod"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public MinuteRecurringPeriod(MinuteRecurringPeriodValue value) {
        // With this constructor the offset stays at zero, so triggers fall on the rounded
        // boundaries themselves.
        ValidationHelper.IsDefined(value, nameof(value));

        this.value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MinuteRecurringPeriod"/> class.
    /// </summary>
    /// <param name="periodValue">The period value.</param>
    /// <param name="offset">The offset in seconds.</param>
    public MinuteRecurringPeriod(MinuteRecurringPeriodValue periodValue, int offset) {
        ValidationHelper.IsDefined(periodValue, nameof(periodValue));
        ValidationHelper.IsGreaterOrEqualThan(offset, 0);
        // The offset must fall inside one period: for a 15-minute period it ranges 0 to 899
        // seconds, so adding it never skips a whole slot.
        ValidationHelper.IsLessThan(offset, 60 * (int)periodValue);

        this.value = periodValue;
        this.offset = offset;
    }
    
    /// <summary>
    /// Gets the offset in seconds.
    /// </summary>
    public int Offset {
        get { return this.offset; }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public MinuteRecurringPeriodValue Value {
        get { return this.value; }
    }

    /// <inheritdoc />
    public override LocalizableString DisplayName {
        get { return LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, RecurringPeriodResourcesUI.MinuteRecurringPeriod, (int)this.value, this.offset); }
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
        var delta = TimeSpan.FromMinutes((int)this.value);
        // Rounding works on the local wall-clock time, so slots line up with local boundaries
        // rather than UTC ones.
        var round = DateTimeHelper.Round(local, delta);
        round = round.Add(TimeSpan.FromSeconds(this.offset));

        // Strictly later than the reference: a reference that sits exactly on a trigger yields the
        // following trigger, not itself.
        while (round <= local) {
            round = round.Add(delta);
        }

        // The final flag is true for next and false for previous, so a wall-clock time that
        // daylight saving makes ambiguous or skipped is resolved toward the side matching the
        // search direction.
        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, true);
    }    
    
    /// <inheritdoc />
    public override DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo) {
        ValidationHelper.IsUtcDateTime(date, "date");
        ValidationHelper.IsNotNull(timeZoneInfo, "timeZoneInfo");

        var local = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var delta = TimeSpan.FromMinutes((int)this.value);
        var round = DateTimeHelper.Round(local, delta);
        round = round.Add(TimeSpan.FromSeconds(this.offset));

        // Steps back until strictly earlier, so a reference equal to a trigger returns the one
        // before it.
        while (round >= local) {
            round = round.Add(-delta);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, false);
    }
}
