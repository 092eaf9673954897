/*
 * Shorthand overloads for IProgress.Report. They send only an operation, only a fraction, or a
 * count out of a maximum turned into a fraction.
 */
namespace FendaVia.Renrivan;

public static class ProgressExtensions
{
    /// <summary>
    /// Reports the specified operation.
    /// </summary>
    /// <param name="progress">The progress.</param>
    /// <param name="operation">The operation.</param>
    public static void Report(this IProgress progress, string operation)
    {
        ValidationHelper.IsNotNull(progress, nameof(progress));

        progress.Report(null, operation);
    }

    public static void Report(this IProgress progress, decimal value)
    {
        ValidationHelper.IsNotNull(progress, nameof(progress));

        progress.Report(value, null);
    }

    public static void Report(this IProgress progress, int value, int maximum)
    {
        ValidationHelper.IsNotNull(progress, nameof(progress));
        // Requires 0 <= value <= maximum.
        ValidationHelper.IsGreaterOrEqualThan(value, 0);
        ValidationHelper.IsLessOrEqualThan(value, maximum);

        progress.Report(value, maximum, null);
    }

    public static void Report(this IProgress progress, int value, int maximum, string operation)
    {
        ValidationHelper.IsNotNull(progress, nameof(progress));
        ValidationHelper.IsGreaterOrEqualThan(value, 0);
        ValidationHelper.IsLessOrEqualThan(value, maximum);

        // Decimal division gives the fraction, so 3 of 4 reports 0.75. A maximum of zero passes
        // the checks only with value zero, and the division then throws DivideByZeroException.
        progress.Report((decimal)value / maximum, operation);
    }
}
