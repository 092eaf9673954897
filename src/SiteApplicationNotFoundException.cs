/*
 * Defines an exception type with no members of its own, passing each constructor's arguments
 * unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace FendaVia.Renrivan
{
    [Serializable]
    public class SiteApplicationNotFoundException : Exception
    {
        public SiteApplicationNotFoundException()
        {
        }

        public SiteApplicationNotFoundException(string message)
            : base(message)
        {
        }

        public SiteApplicationNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The runtime's serialization machinery calls this to rebuild the exception from stored
        /// data; being protected lets derived types chain to it.
        /// </summary>
        protected SiteApplicationNotFoundException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
