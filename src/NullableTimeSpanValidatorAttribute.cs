using System;
using System.Configuration;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents a <see cref="ConfigurationValidatorAttribute"/> that validates that a configuration property of type <see cref="TimeSpan"/>
    /// that has been decorated with this attribute falls in a specified range.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NullableTimeSpanValidatorAttribute:ConfigurationValidatorAttribute
    {
        /// <summary>
        /// The bounds can only be set as text through MinValueString and MaxValueString, for
        /// example "00:00:01". MinValue and MaxValue only read back what the inner attribute holds.
        /// </summary>
        private readonly TimeSpanValidatorAttribute innerAttribute;

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableTimeSpanValidatorAttribute"/> class.
        /// </summary>
        public NullableTimeSpanValidatorAttribute()
        {
            // The inner attribute keeps its own defaults for any bound left unset.
            innerAttribute=new TimeSpanValidatorAttribute();
        }

        /// <summary>
        /// Gets the validator instance.
        /// </summary>
        /// <value>The validator instance.</value>
        public override ConfigurationValidatorBase ValidatorInstance {get {return new NullableValidator(innerAttribute.ValidatorInstance);} }

        /// <summary>
        /// The inclusive lower bound of the allowed range of time spans.
        /// </summary>
        public TimeSpan MinValue {get {return innerAttribute.MinValue;} }

        /// <summary>
        /// The inclusive upper bound of the allowed range of time spans.
        /// </summary>
        public TimeSpan MaxValue {get {return innerAttribute.MaxValue;} }

        /// <summary>
        /// Sets the minimum allowed value for the property.
        /// </summary>
        public String MinValueString {get {return innerAttribute.MinValueString;} set {innerAttribute.MinValueString=value;} }

        /// <summary>
        /// Sets the maximum allowed value for the property.
        /// </summary>
        public String MaxValueString {get {return innerAttribute.MaxValueString;} set {innerAttribute.MaxValueString=value;} }

        /// <summary>
        /// Indicates whether or not the valid range excludes the values that fall in the interval of <see cref="MinValue"/> and
        /// <see cref="MaxValue"/>.
        /// </summary>
        public bool ExcludeRange {get {return innerAttribute.ExcludeRange;} set {innerAttribute.ExcludeRange=value;} }
    }
}
