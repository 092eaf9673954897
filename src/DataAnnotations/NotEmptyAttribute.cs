namespace FendaVia.Renrivan.DataAnnotations
{
    using System;
    using System.Collections;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Attribute for ubicating the format of not empty into the validation framework.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class NotEmptyAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotEmptyAttribute"/> class.
        /// </summary>
        public NotEmptyAttribute()
        {
            this.ErrorMessageResourceType = typeof(DataAnnotationsUIResources);
            this.ErrorMessageResourceName = "NotEmptyAttributeInvalid";
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns><b>true</b> if the specified value passes the validation; otherwise returns false.</returns>
        public override bool IsValid(object value)
        {
            if (value == null)
            {
                // Null passes, so only an actual empty collection fails.
                return true;
            }

            var list = value as IEnumerable;

            if (list == null)
            {
                // Values that are not collections pass. A string is a collection, so an empty
                // string fails.
                return true;
            }

            // Only the first element is looked for, so the collection is not enumerated in full.
            return list.GetEnumerator().MoveNext();
        }
    }
}
