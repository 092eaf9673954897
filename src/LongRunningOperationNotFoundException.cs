/*
 * Declares an exception type that only forwards the standard Exception constructors to the base
 * class, including the serialization constructor that rebuilds an instance from SerializationInfo.
 */
using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Paired with the protected constructor below so the runtime formatter can serialize and
    /// restore this exception.
    /// </summary>
    [Serializable]
    public class LongRunningOperationNotFoundException : Exception
    {
        public LongRunningOperationNotFoundException() { }
        public LongRunningOperationNotFoundException(string message) : base(message) { }
        public LongRunningOperationNotFoundException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// The base constructor reads the stored message and inner exception back from info.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        protected LongRunningOperationNotFoundException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
