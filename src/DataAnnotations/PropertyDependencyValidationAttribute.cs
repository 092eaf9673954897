namespace FendaVia.Renrivan.DataAnnotations
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Base of the validation attributes that compare a member with another property of the validated object.
    /// </summary>
    public abstract class PropertyDependencyValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDependencyValidationAttribute"/> class.
        /// </summary>
        /// <param name="propertyDependency">Name of the property to compare with.</param>
        protected PropertyDependencyValidationAttribute(string propertyDependency)
        {
            this.PropertyDependency = propertyDependency;
        }

        /// <summary>
        /// Gets the name of the property to compare with.
        /// </summary>
        public string PropertyDependency { get; }

        /// <summary>
        /// Validates the specified value against the value of the dependency.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="dependencyValue">The value of the dependency.</param>
        /// <returns><b>true</b> if the specified value passes the validation; otherwise returns false.</returns>
        public abstract bool IsValid(object value, object dependencyValue);

        /// <summary>
        /// Formats the message with the member's name and the dependency's.
        /// </summary>
        /// <param name="name">The name of the validated member.</param>
        public override string FormatErrorMessage(string name)
        {
            return StringHelper.FormatCurrentCulture(this.ErrorMessageString, name, this.PropertyDependency);
        }

        /// <inheritdoc />
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            ValidationHelper.IsNotNull(validationContext, nameof(validationContext));

            var property = validationContext.ObjectType.GetProperty(this.PropertyDependency);
            if (property == null)
            {
                return new ValidationResult(StringHelper.FormatCurrentCulture(
                    DataAnnotationsResources.DependencyPropertyNotFound,
                    this.PropertyDependency,
                    validationContext.ObjectType.FullName + "." + this.PropertyDependency));
            }

            if (this.IsValid(value, property.GetValue(validationContext.ObjectInstance)))
            {
                return ValidationResult.Success;
            }

            var memberNames = validationContext.MemberName == null ? null : new[] { validationContext.MemberName };
            return new ValidationResult(this.FormatErrorMessage(validationContext.DisplayName), memberNames);
        }
    }
}
