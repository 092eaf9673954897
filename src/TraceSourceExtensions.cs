using System;
using System.Diagnostics;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Creates trace sources and traces events on them.
    /// </summary>
    public static class TraceSourceExtensions
    {
        /// <summary>
        /// Creates a trace source named after <typeparamref name="T"/>.
        /// </summary>
        public static TraceSource Create<T>()
        {
            return new TraceSource(typeof(T).FullName);
        }

        /// <summary>
        /// Traces the start of an activity.
        /// </summary>
        public static void TraceStart(this TraceSource source, string name)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            source.TraceEvent(TraceEventType.Start, 0, name);
        }

        /// <summary>
        /// Traces the stop of an activity.
        /// </summary>
        public static void TraceStop(this TraceSource source, string name)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            source.TraceEvent(TraceEventType.Stop, 0, name);
        }

        /// <summary>
        /// Traces an exception as an error; the exception is passed as data, so nothing in it is formatted.
        /// </summary>
        public static void TraceException(this TraceSource source, Exception exception)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            source.TraceData(TraceEventType.Error, 0, exception);
        }

        /// <summary>
        /// Traces a formatted verbose event.
        /// </summary>
        public static void TraceVerbose(this TraceSource source, string format, params object[] args)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            source.TraceEvent(TraceEventType.Verbose, 0, format, args);
        }

        /// <summary>
        /// Traces a formatted warning event.
        /// </summary>
        public static void TraceWarning(this TraceSource source, string format, params object[] args)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            source.TraceEvent(TraceEventType.Warning, 0, format, args);
        }
    }
}
