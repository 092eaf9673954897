namespace FendaVia.Renrivan.DataAnnotations
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Net;

    /// <summary>
    /// Attribute for ubicating the format of IP address into the validation framework.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class IPAddressAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IPAddressAttribute"/> class.
        /// </summary>
        public IPAddressAttribute()
        {
            this.ErrorMessageResourceType = typeof(DataAnnotationsUIResources);
            this.ErrorMessageResourceName = "IPAddressAttributeInvalid";
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns><b>true</b> if the specified value passes the validation; otherwise returns false.</returns>
        public override bool IsValid(object value)
        {
            // A null is valid so that the attribute can be combined with a required-value check.
            if (value == null)
            {
                return true;
            }

            // Anything that is not a string fails, even a value that could be turned into an
            // address.
            var address = value as string;

            if (address == null)
            {
                return false;
            }

            // Either an IPv4 or an IPv6 address is accepted.
            return IPAddress.TryParse(address, out _);
        }
    }
}
