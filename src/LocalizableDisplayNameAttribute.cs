using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Gives a display name read from a resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Property)]
    public class LocalizableDisplayNameAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizableDisplayNameAttribute"/> class.
        /// </summary>
        /// <param name="resourceType">The resource class, which has a static ResourceManager property.</param>
        /// <param name="resourceName">The name of the resource entry.</param>
        public LocalizableDisplayNameAttribute(Type resourceType, string resourceName)
        {
            this.LocalizableDisplayName = LocalizableString.FromResource(resourceType, resourceName);
        }

        /// <summary>
        /// Gets the display name in the current UI culture; null when the entry is missing.
        /// </summary>
        public string DisplayName
        {
            get { return this.LocalizableDisplayName.Value; }
        }

        /// <summary>
        /// Gets the localizable display name.
        /// </summary>
        public LocalizableString LocalizableDisplayName { get; }
    }
}
