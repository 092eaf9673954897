using System;
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides the context for executing a long running operation.
    /// </summary>
    internal sealed class LongRunningOperationContext:ILongRunningOperationContext
    {
        /// <summary>
        /// This is the progress sink handed to the running body. It never changes after
        /// construction.
        /// </summary>
        private readonly IProgress progress;

        /// <summary>
        /// Constructs a long running operation context with the specified progress.
        /// </summary>
        /// <param name="progress">The object to use for synchronizing long running operation state.</param>
        /// <exception cref="ArgumentNullException"><paramref name="progress"/> is <see langword="null"/>.</exception>
        public LongRunningOperationContext(IProgress progress)
        {
            // The progress is never null, so a body can call Progress.Report without checking it
            // first.
            ValidationHelper.IsNotNull(progress, "progress");

            this.progress = progress;
        }

        #region ILongRunningOperationContext Members

        /// <summary>
        /// Gets the object to use for synchronizing long running operation progress.
        /// </summary>
        /// <value>The object to use for synchronizing long running operation progress.</value>
        public IProgress Progress
        {
            get { return progress; }
        }

        #endregion
    }
}
