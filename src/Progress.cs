namespace FendaVia.Renrivan;

/// <summary>
/// Stores the last reported value and operation. Null arguments leave the previous value in place,
/// so a caller can update one part alone.
/// </summary>
public class Progress : IProgress
{
    private decimal value;

    private string operation;

    /// <summary>
    /// A shared sink for callers that need an IProgress but don't want to track progress.
    /// </summary>
    public static IProgress None => NoProgress.Instance;

    public decimal Value
    {
        get { return this.value; }
    }

    public string Operation
    {
        get { return this.operation; }
    }

    public virtual void Report(decimal? value, string operation)
    {
        // The value must lie in [0, 1]. Whether a null value passes depends on IsBetween.
        ValidationHelper.IsBetween(value, 0.0M, 1.0M);

        if (value != null)
        {
            this.value = value.Value;
        }

        if (operation != null)
        {
            this.operation = operation;
        }
    }

    /// <summary>
    /// Provides an instance of <see cref="IProgress"/> that does nothing.
    /// </summary>
    private sealed class NoProgress : IProgress
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="NoProgress" /> class from being created.
        /// </summary>
        private NoProgress()
        {
        }

        public static NoProgress Instance
        {
            get { return instance; }
        }

        public void Report(decimal? value, string operation)
        {
        }

        private static readonly NoProgress instance = new NoProgress();
    }
}
