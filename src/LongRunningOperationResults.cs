using System;
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents the results of a long running operation.
    /// </summary>
    public sealed class LongRunningOperationResults
    {
        /// <summary>
        /// The instance is immutable. Wait builds one for every call, including InProgress
        /// snapshots.
        /// </summary>
        private readonly LongRunningOperationState state;
        private readonly Object result;
        private readonly Exception exception;
        private readonly LongRunningOperationProgress progress;

        /// <summary>
        /// Constructs a long running operation results from the specified parameters.
        /// </summary>
        /// <param name="state">
        /// <see cref="LongRunningOperationState.InProgress"/> if the longing running operation still in progress,
        /// <see cref="LongRunningOperationState.Succeed"/> if the long running operation was completed successfully,
        /// <see cref="LongRunningOperationState.Failed"/> if the long running operation failed.
        /// </param>
        /// <param name="result">
        /// The results of the long running operation. Must be null if the <paramref name="exception"/> is not null.
        /// </param>
        /// <param name="exception">
        /// The exception that caused the long running operation to fail. Must be null if the <paramref name="result"/> is not null.
        /// </param>
        /// <param name="progress">
        /// The progress of the long running operation.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <paramref name="state"/> is not a valid <see cref="LongRunningOperationState"/> value -or-
        /// the exception is null and the state is <see cref="LongRunningOperationState.Failed"/> -or-
        /// the exception is not null and the state is not <see cref="LongRunningOperationState.Failed"/>.
        /// </exception>
        /// <exception cref="ArgumentNullException"><paramref name="progress"/> is <see langword="null"/>.</exception>
        public LongRunningOperationResults(LongRunningOperationState state, Object result, Exception exception, LongRunningOperationProgress progress)
        {
            // This rejects numbers cast to LongRunningOperationState that match no defined member.
            ValidationHelper.IsDefined(state, "state");
            // The rule is that an exception is present exactly when the state is Failed.
            // InProgress and Succeed need a null exception, and Failed needs a non-null one.
            // Result is not checked against the other arguments.
            ContractReboot.Requires<ArgumentException>(exception==null&&state!=LongRunningOperationState.Failed||exception!=null&&state==LongRunningOperationState.Failed, null);
            // Progress is required in every state, so callers can always read Progress, even for a
            // failed operation.
            ValidationHelper.IsNotNull(progress, "progress");

            this.state=state;
            this.result=result;
            this.exception=exception;
            this.progress = progress;
        }

        /// <summary>
        /// Gets the progress of a long running operation.
        /// </summary>
        /// <value>The progress of a long running operation.</value>
        public LongRunningOperationProgress Progress {get {return progress;} }

        /// <summary>
        /// Gets the state of the long running operation associated to this object.
        /// </summary>
        /// <value>
        /// <see cref="LongRunningOperationState.InProgress"/> if the longing running operation still in progress,
        /// <see cref="LongRunningOperationState.Succeed"/> if the long running operation was completed successfully,
        /// <see cref="LongRunningOperationState.Failed"/> if the long running operation failed.
        /// </value>
        public LongRunningOperationState State {get {return state;} }

        /// <summary>
        /// Gets the results of the long running operation associated to this object.
        /// </summary>
        /// <value>
        /// The result of the long running operation. Is null if the <see cref="Exception"/> is not null or if the
        /// <see cref="State"/> is <see cref="LongRunningOperationState.InProgress"/>.
        /// </value>
        public Object Result {get {return result;} }

        /// <summary>
        /// Gets the exception that caused the long running operation to fail.
        /// </summary>
        /// <value>
        /// The exception that caused the long running operation to fail. Is null if the <see cref="State"/> is not equal to
        /// <see cref="LongRunningOperationState.Failed"/>.</value>
        public Exception Exception {get {return exception;} }
    }
}
