/*
 * Computes instants on a fixed grid whose spacing is a configured number of seconds. GetNext and
 * GetPrevious convert the UTC reference into the given time zone, align it with
 * DateTimeHelper.Round, step by whole intervals until the candidate is strictly past the
 * reference, and convert the result back to UTC.
 */
namespace FendaVia.Renrivan;

using System;

/// <summary>
/// The SecondRecurringPeriod is an recurring period that occurs each specified seconds.
/// </summary>
public sealed class SecondRecurringPeriod : RecurringPeriod
{
    private readonly SecondRecurringPeriodValue value;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="SecondRecurringPeriod"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public SecondRecurringPeriod(SecondRecurringPeriodValue value) {
        // Only declared members of the enum are accepted, because the numeric value is used
        // directly as the interval length in seconds.
        ValidationHelper.IsDefined(value, nameof(value));

        this.value = value;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public SecondRecurringPeriodValue Value {
        get { return this.value; }
    }

    /// <inheritdoc />
    public override LocalizableString DisplayName {
        get { return LocalizableString.FromFormat(System.Globalization.CultureInfo.CurrentCulture, RecurringPeriodResourcesUI.SecondRecurringPeriod, (int)this.value); }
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
        var delta = TimeSpan.FromSeconds((int)this.value);
        var round = DateTimeHelper.Round(local, delta);

        // Whatever Round returns, this loop only moves forward until the candidate is after local,
        // so the result is strictly later. A reference sitting exactly on a grid point yields the
        // following point: with 15 seconds and local 10:00:30, a candidate of 10:00:30 becomes
        // 10:00:45.
        while (round <= local) {
            round = round.Add(delta);
        }

        // The grid is built in local time, so the helper maps the local result back to UTC; this
        // method passes true and GetPrevious passes false.
        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, true);
    }    
    
    /// <inheritdoc />
    public override DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo) {
        ValidationHelper.IsUtcDateTime(date, "date");
        ValidationHelper.IsNotNull(timeZoneInfo, "timeZoneInfo");

        var local = TimeZoneHelper.ConvertTimeFromUtcToLocal(date, timeZoneInfo);
        var delta = TimeSpan.FromSeconds((int)this.value);
        var round = DateTimeHelper.Round(local, delta);

        // This mirrors GetNext by stepping back until the candidate is strictly earlier, so for a
        // 15-second interval 10:00:30 gives 10:00:15.
        while (round >= local) {
            round = round.Add(-delta);
        }

        return TimeZoneHelper.ConvertTimeToUtcWithDaylightSavings(round, timeZoneInfo, false);
    }
}
