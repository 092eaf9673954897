using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents a literal string criteria.
    /// </summary>
    [DataContract(Namespace = "http://schemas.vendor.example/renrivan/1.0.0")]
    public sealed class StringCriteria
    {
        /// <summary>
        /// The <see cref="StringCriteriaOperator"/>
        /// </summary>
        [DataMember(Name = "Operator")]
        private readonly StringCriteriaOperator @operator;

        /// <summary>
        /// The value.
        /// </summary>
        [DataMember(Name = "Value")]
        private readonly string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringCriteria"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public StringCriteria(string value)
            : this(value, StringCriteriaOperator.Equal)
        {
            // The chained constructor already rejects null, so this check repeats it.
            ValidationHelper.IsNotNull(value, "value");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringCriteria"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="stringOperator">The <see cref="StringCriteriaOperator"/>.</param>
        public StringCriteria(string value, StringCriteriaOperator stringOperator)
        {
            ValidationHelper.IsNotNull(value, "value");
            // Operator values outside the enum's defined members are rejected, including casts
            // from arbitrary integers.
            ValidationHelper.IsDefined(stringOperator, "stringOperator");
            this.value = value;
            this.@operator = stringOperator;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Gets the <see cref="StringCriteriaOperator" />.
        /// </summary>
        public StringCriteriaOperator Operator
        {
            get
            {
                return this.@operator;
            }
        }

        /// <summary>
        /// Converts a string into a string filter with <see cref="StringCriteriaOperator.Equal" /> operator,
        /// or null if the input string is null.
        /// </summary>
        /// <param name="value">The string filter.</param>
        /// <returns>The <see cref="StringCriteria" /> instance.</returns>
        public static implicit operator StringCriteria(string value)
        {
            // Null maps to a null criteria rather than throwing, so a null string can be assigned
            // where no filter is meant.
            if (value == null)
            {
                return null;
            }

            // An implicit conversion always uses the Equal operator; other operators need the
            // two-argument constructor.
            return new StringCriteria(value);
        }
    }
}
