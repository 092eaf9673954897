namespace FendaVia.Renrivan.DataAnnotations
{
    using System;

    /// <summary>
    /// Atribute to check "Greater Or Equal than" constraint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class GreaterOrEqualThanAttribute : PropertyDependencyValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GreaterOrEqualThanAttribute"/> class.
        /// </summary>
        /// <param name="propertyDependency">Name of property to compare with ("Greater Or Equal than")</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyDependency"/> is null.</exception>
        public GreaterOrEqualThanAttribute(string propertyDependency)
            : base(propertyDependency)
        {
            // The base receives the name before this check, so a blank name is only rejected after
            // the base constructor has run.
            ValidationHelper.IsNotNullOrWhiteSpace(propertyDependency, nameof(propertyDependency));

            this.ErrorMessageResourceType = typeof(DataAnnotationsUIResources);
            this.ErrorMessageResourceName = "GreaterOrEqualThanAttributeInvalid";
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="dependencyValue">The value of the dependency.</param>
        /// <returns><b>true</b> if the specified value passess the validation; otherwise returns false.</returns>
        public override bool IsValid(object value, object dependencyValue)
        {
            // A null value or one that is not IComparable throws here instead of failing
            // validation.
            var comparable = (IComparable)value;

            // Equal values pass; the comparison follows the value's own CompareTo, which may throw
            // when the types differ.
            if (comparable.CompareTo(dependencyValue) >= 0)
            {
                return true;
            }

            return false;
        }
    }
}
