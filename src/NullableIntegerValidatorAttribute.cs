using System;
using System.Configuration;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Validates that the value of an integer configuration property falls in a valid range.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NullableIntegerValidatorAttribute:ConfigurationValidatorAttribute
    {
        /// <summary>
        /// The range settings live in the inner attribute, and the properties below forward to it.
        /// Each ValidatorInstance read builds a new NullableValidator around the inner validator,
        /// so null passes and other values are range-checked.
        /// </summary>
        private readonly IntegerValidatorAttribute innerValidatorAttribute;

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableIntegerValidatorAttribute"/> class.
        /// </summary>
        public NullableIntegerValidatorAttribute()
        {
            // The inner attribute starts with its own defaults until MinValue, MaxValue or
            // ExcludeRange is set.
            innerValidatorAttribute=new IntegerValidatorAttribute();
        }

        /// <summary>
        /// Gets the validator instance.
        /// </summary>
        /// <value>The validator instance.</value>
        public override ConfigurationValidatorBase ValidatorInstance {get {return new NullableValidator(innerValidatorAttribute.ValidatorInstance);} }

        /// <summary>
        /// The inclusive lower bound of the allowed range of integers.
        /// </summary>
        public int MinValue {get {return innerValidatorAttribute.MinValue;} set {innerValidatorAttribute.MinValue=value;} }

        /// <summary>
        /// The inclusive upper bound of the allowed range of integers.
        /// </summary>
        public int MaxValue {get {return innerValidatorAttribute.MaxValue;} set {innerValidatorAttribute.MaxValue=value;} }

        /// <summary>
        /// Indicates whether or not the valid range excludes the values that fall in the interval of <see cref="MinValue"/> and
        /// <see cref="MaxValue"/>.
        /// </summary>
        public bool ExcludeRange {get {return innerValidatorAttribute.ExcludeRange;} set {innerValidatorAttribute.ExcludeRange=value;} }
    }
}
