using System;
using System.Configuration;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents a <see cref="ConfigurationValidatorBase"/> that validates the underlying value of a
    /// <see cref="Nullable"/> type with the validator associated to the underlying type of the
    /// <see cref="Nullable"/> type.
    /// </summary>
    public sealed class NullableValidator:ConfigurationValidatorBase
    {
        /// <summary>
        /// The validator for the non-nullable type, such as Int32 for Nullable of Int32. It is used
        /// for every non-null value.
        /// </summary>
        private readonly ConfigurationValidatorBase underlyingValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableValidator"/> class by using the specified
        /// validator as underlying validator.
        /// </summary>
        /// <param name="underlyingValidator">The validator of the underlying type of the <see cref="Nullable"/> type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="underlyingValidator"/> is <see langword="null"/>.</exception>
        public NullableValidator(ConfigurationValidatorBase underlyingValidator)
        {
            ValidationHelper.IsNotNull(underlyingValidator, "underlyingValidator");

            this.underlyingValidator=underlyingValidator;
        }

        /// <summary>
        /// Gets the validator of the underlying type of the <see cref="Nullable"/> type.
        /// </summary>
        /// <value>The validator of the underlying type of the <see cref="Nullable"/> type. Cannot be <see langword="null"/>.</value>
        public ConfigurationValidatorBase UnderlyingValidator {get {return underlyingValidator;} }

        /// <summary>
        /// Determines whether this type can be validated by this validator.
        /// </summary>
        /// <param name="type">The type to be tested.</param>
        /// <returns>True if this type can be validated using the <see cref="UnderlyingValidator"/>, otherwise false.</returns>
        public override bool CanValidate(Type type)
        {
            // A nullable type such as int? is unwrapped to int first, because the underlying
            // validator is asked about the non-nullable type. The guard matters because
            // Nullable.GetUnderlyingType returns null for non-nullable types.
            if (ReflectionHelper.IsNullable(type))
                type=Nullable.GetUnderlyingType(type);
            // A non-nullable type is passed through unchanged, so this validator accepts whatever
            // the underlying one accepts.
            return underlyingValidator.CanValidate(type);
        }

        /// <summary>
        /// Gets a value indicating whether the underlying value of a <see cref="Nullable"/> type
        /// is valid and is not null.
        /// </summary>
        /// <param name="value">An underlying value to validate.</param>        
        /// <exception cref="ConfigurationErrorsException">The value parameter is not as expected by the method.</exception>        
        public override void Validate(object value)
        {
            // Null stands for an unset value and is accepted without asking the underlying
            // validator. Range limits apply only when a value is present.
            if (value!=null)
                underlyingValidator.Validate(value);
        }
    }
}
