using System;
using System.Diagnostics;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents the options of a <see cref="LongRunningOperationManager"/>.
    /// </summary>
    public sealed class LongRunningOperationManagerOptions
    {
        private TimeSpan timeout;
        private bool isFrozen;
        private TraceSource traceSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="LongRunningOperationManagerOptions"/> class.
        /// </summary>
        public LongRunningOperationManagerOptions()
        {
            // By default, unhandled exceptions of running bodies are traced to a source created
            // for this type.
            traceSource=TraceSourceExtensions.Create<LongRunningOperationManagerOptions>();
            // This is the default wait of 15 seconds named in the Timeout remarks.
            timeout=TimeSpan.FromSeconds(15);
        }

        /// <summary>
        /// Gets and sets the amount of time after which the <see cref="LongRunningOperationManager.Wait"/>
        /// method should return.
        /// </summary>
        /// <remarks>Wait should return in a reasonable amount of time. Default value is 15 seconds.</remarks>
        /// <exception cref="ArgumentOutOfRangeException">The property is set to a non positive value.</exception>
        /// <exception cref="InvalidOperationException">The object is already frozen.</exception>
        public TimeSpan Timeout
        {
            get {return timeout;}
            set
            {
                // The value is validated before the frozen check. An invalid value therefore
                // throws ArgumentOutOfRangeException even on a frozen object.
                ValidationHelper.IsGreaterThan(value, TimeSpan.Zero);
                CheckObjectState();

                timeout=value;
            }
        }

        /// <summary>
        /// Gets or sets the trace source to use for harvining any unhandled exception.
        /// </summary>
        /// <exception cref="InvalidOperationException">The object is already frozen.</exception>
        /// <exception cref="ArgumentNullException">The property is set to <see langword="null"/>.</exception>
        public TraceSource TraceSource
        {
            get {return traceSource;}
            set
            {
                ValidationHelper.IsNotNull(value, "value");
                CheckObjectState();

                traceSource=value;
            }
        }

        /// <summary>
        /// The freeze is one-way, since nothing resets the flag. It is called by the
        /// LongRunningOperationManager constructor.
        /// </summary>
        internal void Freeze()
        {
            isFrozen=true;
        }

        private void CheckObjectState()
        {
            if (isFrozen)
                throw new InvalidOperationException(CommonResources.LongRunningOperationManagerOptionsFrozen);
        }
    }
}
