using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Describes the result of a <see cref="LongRunningOperationResults"/> for WCF.
    /// </summary>
    [DataContract(Name = "longRunningOperationResults", Namespace = KnownNamespace.Em2SchemasUri)]
    public class WebLongRunningOperationResults
    {
        /// <summary>
        /// Gets the progress.
        /// </summary>
        [DataMember(Name = "progress")]
        private readonly WebLongRunningOperationProgress progress;

        /// <summary>
        /// Gets the state.
        /// </summary>
        [DataMember(Name = "state")]
        private readonly LongRunningOperationState state;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebLongRunningOperationResults" /> class.
        /// </summary>
        /// <param name="results">The <see cref="LongRunningOperationResults" /> with the results.</param>
        public WebLongRunningOperationResults(LongRunningOperationResults results)
        {
            // The null check must come first because the next line reads results.Progress.
            ValidationHelper.IsNotNull(results, nameof(results));

            // A null Progress makes the wrapper constructor throw ArgumentNullException.
            this.progress = new WebLongRunningOperationProgress(results.Progress);
            this.state = results.State;
        }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        public WebLongRunningOperationProgress Progress
        {
            get { return progress; }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        public LongRunningOperationState State
        {
            get { return state; }
        }
    }
}
