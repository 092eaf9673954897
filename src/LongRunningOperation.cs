using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents a long running operation.
    /// </summary>
    public sealed class LongRunningOperation
    {
        /// <summary>
        /// The ID is the only state. The manager matches operations by comparing this value.
        /// </summary>
        private readonly Guid id;

        /// <summary>
        /// Constructs a long running operation with the specified unique <paramref name="id"/>.
        /// </summary>
        /// <param name="id">
        /// The <see cref="Guid"/> that locates the <see cref="LongRunningOperation"/> object in the
        /// <see cref="LongRunningOperationManager"/> object.
        /// </param>
        /// <exception cref="ArgumentException"><paramref name="id"/> is <see cref="Guid.Empty"/>.</exception>
        public LongRunningOperation(Guid id)
        {
            // Guid.Empty is rejected, so every operation carries an ID that Wait can accept.
            ValidationHelper.IsValidId(id, "id");

            this.id = id;
        }

        /// <summary>
        /// Gets the <i>ID</i> that locates the <i>LongRunningOperation</i> object in the <i>LongRunningOperationManager</i> object.
        /// </summary>
        public Guid Id {get {return id;} }
    }
}
