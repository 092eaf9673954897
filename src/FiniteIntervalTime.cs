using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// An interval of time with a start and an end; the start may equal the end.
    /// </summary>
    public sealed class FiniteIntervalTime
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FiniteIntervalTime"/> class.
        /// </summary>
        public FiniteIntervalTime(DateTime start, DateTime end)
        {
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Gets the start.
        /// </summary>
        public DateTime Start { get; }

        /// <summary>
        /// Gets the end.
        /// </summary>
        public DateTime End { get; }
    }
}
