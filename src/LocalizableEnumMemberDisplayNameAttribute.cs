using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Gives an enumeration member a display name read from a resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizableEnumMemberDisplayNameAttribute : LocalizableDisplayNameAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizableEnumMemberDisplayNameAttribute"/> class.
        /// </summary>
        /// <param name="resourceType">The resource class, which has a static ResourceManager property.</param>
        /// <param name="resourceName">The name of the resource entry.</param>
        public LocalizableEnumMemberDisplayNameAttribute(Type resourceType, string resourceName)
            : base(resourceType, resourceName)
        {
        }
    }
}
