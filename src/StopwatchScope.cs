using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// A scope object that calculates the time taken to execute a given task and traces it in a <see cref="TraceSource"/>.
    /// </summary>
    /// <example>
    /// using(new StopwatchScope(customSource, "something"))
    /// {
    /// Thread.Sleep(1000);
    /// }
    /// </example>
    public sealed class StopwatchScope : IDisposable
    {
        /// <summary>
        /// The name of the task of this performance scope.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// The <see cref="TraceSource"/> to use to trace.
        /// </summary>
        private readonly TraceSource traceSource;

        /// <summary>
        /// The optional timeout to monitor.
        /// </summary>
        private readonly TimeSpan? timeout;

        /// <summary>
        /// The real <see cref="Stopwatch"/> instance.
        /// </summary>
        private Stopwatch stopwatch;

        /// <summary>
        /// Initializes a new instance of the <see cref="StopwatchScope"/> class.
        /// </summary>
        /// <param name="traceSource">The <see cref="TraceSource"/> to use to trace performance.</param>
        /// <param name="name">The name of the task of this performance scope.</param>
        public StopwatchScope(TraceSource traceSource, string name)
            : this(traceSource, name, null)
        {
            // These checks repeat the private constructor's validation, which has already run by
            // this point.
            ValidationHelper.IsNotNull(traceSource, "traceSource");
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StopwatchScope"/> class.
        /// </summary>
        /// <param name="traceSource">The <see cref="TraceSource"/> to use to trace performance.</param>
        /// <param name="name">The name of the task of this performance scope.</param>
        /// <param name="timeout">A timeout that makes scope traces warning only if the duration exceeds it.</param>
        public StopwatchScope(TraceSource traceSource, string name, TimeSpan timeout)
            : this(traceSource, name, (TimeSpan?)timeout)
        {
            ValidationHelper.IsNotNull(traceSource, "traceSource");
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");
            // A zero or negative timeout is rejected; a timeout is only useful as a positive
            // threshold.
            ContractReboot.Requires<ArgumentException>(timeout > TimeSpan.Zero);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StopwatchScope"/> class.
        /// </summary>
        /// <param name="traceSource">The <see cref="TraceSource"/> to use to trace performance.</param>
        /// <param name="name">The name of the task of this performance scope.</param>
        /// <param name="timeout">An optional timeout that makes scope traces warning only if the duration exceeds it.</param>
        private StopwatchScope(TraceSource traceSource, string name, TimeSpan? timeout)
        {
            ValidationHelper.IsNotNull(traceSource, "traceSource");
            ValidationHelper.IsNotNullOrWhiteSpace(name, "name");

            this.traceSource = traceSource;
            this.name = name;
            this.timeout = timeout;
            this.stopwatch = new Stopwatch();
            // Timing starts at construction, so the measured span covers the whole using block.
            this.stopwatch.Start();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // A null stopwatch marks a scope already disposed, so a second Dispose traces nothing.
            if (this.stopwatch != null)
            {
                this.stopwatch.Stop();

                // Only a duration strictly above the timeout is a warning; equal or shorter, and
                // every scope without a timeout, goes to verbose.
                if (this.timeout.HasValue && this.stopwatch.Elapsed > this.timeout.Value)
                {
                    this.traceSource.TraceWarning("{0} : {1} ms (Timeout expired: {2})", this.name, this.stopwatch.ElapsedMilliseconds, this.timeout.Value);
                }
                else
                {
                    this.traceSource.TraceVerbose("{0} : {1} ms", this.name, this.stopwatch.ElapsedMilliseconds);
                }

                this.stopwatch = null;
            }

            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.name;
        }
    }
}
