using System;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents the progress of a <see cref="LongRunningOperation"/> for WCF.
    /// </summary>
    [DataContract(Name = "longRunningOperationProgress", Namespace = KnownNamespace.Em2SchemasUri)]
    public sealed class WebLongRunningOperationProgress
    {
        /// <summary>
        /// Gets the progress value.
        /// </summary>
        [DataMember(Name = "value")]
        private readonly decimal value;

        /// <summary>
        /// Gets the operation.
        /// </summary>
        [DataMember(Name = "operation", EmitDefaultValue = false)]
        private readonly string operation;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebLongRunningOperationProgress"/> class.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="progress"/> is null.</exception>
        public WebLongRunningOperationProgress(LongRunningOperationProgress progress)
        {
            // The value and operation are copied at construction time; this is a snapshot of the
            // progress.
            ValidationHelper.IsNotNull(progress, nameof(progress));

            this.value = progress.Value;
            // A null operation is omitted from the serialized output because EmitDefaultValue is
            // false.
            this.operation = progress.Operation;
        }

        /// <summary>
        /// Gets the progress value, as a percentage (0.0 when the operation is just started, X.XX when is ongoing and 1.0 when the operation is done).
        /// </summary>
        public decimal Value { get { return value; } }

        /// <summary>
        /// Gets the operation (internal).
        /// </summary>
        public string Operation { get { return operation; } }
    }
}
