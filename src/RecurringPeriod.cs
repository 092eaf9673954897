namespace FendaVia.Renrivan;

using System;

/// <summary>
/// Represents the base class for recurring periods.
/// </summary>
public abstract class RecurringPeriod
{
    /// <summary>
    /// Gets the display name.
    /// </summary>    
    public abstract LocalizableString DisplayName { get; }

    /// <summary>
    /// Forwards the call to the right Visit method based on the dynamic type of the argument.
    /// </summary>
    /// <typeparam name="TResult">Type of result of the visit.</typeparam>
    /// <param name="visitor">Instance of visitor performing visit.</param>
    /// <returns>Result of the visit.</returns>
    public abstract TResult Accept<TResult>(IRecurringPeriodVisitor<TResult> visitor);

    /// <summary>
    /// Gets the next valid date for the recurring period.
    /// </summary>
    /// <param name="date">Date to be used as a reference. It must be UTC.</param>
    /// <param name="timeZoneInfo">Time zone to be used to calculate next valid date. <c>TimeZoneInfo.Utc</c> can alse be passed.</param>
    public abstract DateTime GetNext(DateTime date, TimeZoneInfo timeZoneInfo);

    /// <summary>
    /// Gets the previous valid date for the recurring period.
    /// </summary>
    /// <param name="date">Date to be used as a reference. It must be UTC.</param>
    /// <param name="timeZoneInfo">Time zone to be used to calculate previous valid date. <c>TimeZoneInfo.Utc</c> can alse be passed.</param>
    public abstract DateTime GetPrevious(DateTime date, TimeZoneInfo timeZoneInfo);

    /// <summary>
    /// Returns a <see cref="System.String"></see> that represents the current object.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"></see> that represents the current object.
    /// </returns>
    public override string ToString() {
        // The explicit conversion renders the localized display name, so ToString follows the
        // current culture.
        return (string)this.DisplayName;
    }
}
