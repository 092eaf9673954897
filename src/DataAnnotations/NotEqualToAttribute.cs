namespace FendaVia.Renrivan.DataAnnotations
{
    using System;

    /// <summary>
    /// Atribute to check "Not equal to" constraint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class NotEqualToAttribute : PropertyDependencyValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotEqualToAttribute"/> class.
        /// </summary>
        /// <param name="propertyDependency">Name of property to compare with ("Not Equal to")</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyDependency"/> is null.</exception>
        public NotEqualToAttribute(string propertyDependency)
            : base(propertyDependency)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(propertyDependency, nameof(propertyDependency));

            this.ErrorMessageResourceType = typeof(DataAnnotationsUIResources);
            // This message speaks of night flow time slots, so it reads oddly for other property
            // pairs.
            this.ErrorMessageResourceName = "NightFlowTimeSlotFromEqualTo";
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="dependencyValue">The value of the dependency.</param>
        /// <returns><b>true</b> if the specified value passess the validation; otherwise returns false.</returns>
        public override bool IsValid(object value, object dependencyValue)
        {
            // A null or non-comparable value throws here instead of failing validation.
            var comparable = (IComparable)value;
            if (comparable.CompareTo(dependencyValue) != 0)
            {
                return true;
            }

            return false;
        }
    }
}
