namespace FendaVia.Renrivan.DataAnnotations
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Attribute to check "Not equal to value" constraint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class NotEqualToValueAttribute : ValidationAttribute
    {
        /// <summary>
        /// The value.
        /// </summary>
        private readonly object value;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotEqualToValueAttribute"/> class.
        /// </summary>
        /// <param name="value">The value to check if it was different.</param>
        public NotEqualToValueAttribute(object value)
        {
            // A null target is refused, so IsValid never compares against null.
            ValidationHelper.IsNotNull(value, nameof(value));

            this.value = value;
            this.ErrorMessageResourceType = typeof(DataAnnotationsUIResources);
            this.ErrorMessageResourceName = "NotEqualToValueAttributeInvalid";
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value to check if it was different.</value>
        public object Value
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Formats the error message with the value.
        /// </summary>
        /// <param name="name">The value to replace "{0}".</param>
        /// <returns>The formatted error message.</returns>
        public override string FormatErrorMessage(string name)
        {
            // The value is put into the {0} slot first and the member name goes into the text that
            // results.
            return StringHelper.FormatCurrentCulture(StringHelper.FormatCurrentCulture(this.ErrorMessageString, this.value), name);
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns><b>true</b> if the specified value passess the validation; otherwise returns false.</returns>
        public override bool IsValid(object value)
        {
            // Null passes, since the target value can never be null.
            if (value == null)
            {
                return true;
            }

            // Object.Equals follows the type's own equality, so a boxed int 0 and a long 0 are not
            // equal.
            if (!object.Equals(this.value, value))
            {
                return true;
            }

            return false;
        }
    }
}
