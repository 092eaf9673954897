using System;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Defines a <see cref="LongRunningOperation"/> for WCF.
    /// </summary>
    [DataContract(Name = "longRunningOperation", Namespace = KnownNamespace.Em2SchemasUri)]
    public class WebLongRunningOperation
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        [DataMember(Name = "id")]
        private readonly Guid id;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebLongRunningOperation"/> class.
        /// </summary>
        /// <param name="operation">The underlying <see cref="LongRunningOperation"/>.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="operation"/> is null.</exception>
        public WebLongRunningOperation(LongRunningOperation operation)
        {
            // Only the Id is copied, so later changes to the operation are not reflected in this
            // snapshot.
            ValidationHelper.IsNotNull(operation, nameof(operation));

            // Copies the identifier into a readonly field that is the only serialized data member.
            id = operation.Id;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public Guid Id
        {
            get { return id; }
        }
    }
}
