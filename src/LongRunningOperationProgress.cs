using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents the progress of a long running operation.
    /// </summary>
    public sealed class LongRunningOperationProgress
    {
        private readonly decimal value;
        private readonly String operation;

        /// <summary>
        /// Constructs a long running operation progress from the specified parameters.
        /// </summary>
        /// <param name="value">
        /// A value that ranges from <see cref="Decimal.Zero"/> to <see cref="Decimal.One"/>.
        /// </param>
        /// <param name="operation">
        /// A textual description of the current operation.
        /// </param>
        /// <exception cref="ArgumentException"><paramref name="value"/> is out of range.</exception>
        public LongRunningOperationProgress(decimal value, String operation)
        {
            // Both bounds are inclusive, so 0 and 1 are accepted and anything outside throws.
            ValidationHelper.IsBetween(value, decimal.Zero, decimal.One);

            this.value=value;
            this.operation=operation;
        }

        /// <summary>
        /// Gets the value that represents the progress of a long running operation.
        /// </summary>
        public decimal Value {get {return value;} }

        /// <summary>
        /// Gets a textual description of the current step or node of a long running operation.
        /// </summary>
        public String Operation {get {return operation;} }

        /// <summary>
        /// Returns a human readable string representing the progress of a long running operation.
        /// </summary>
        /// <returns>A human readable string representing the progress of a long running operation.</returns>
        public override String ToString()
        {
            // The P format shows the fraction as a percentage in the current UI culture, for
            // example 0.25 becomes "25.00%" under en-US. A null Operation prints as empty text.
            return StringHelper.FormatCurrentUICulture("{0} ({1:P})", Operation, Value);
        }
    }
}
