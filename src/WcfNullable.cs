using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Describes a nullable value that can be serialized with WCF.
    /// </summary>
    /// <typeparam name="T">The value type.</typeparam>
    [DataContract(Name = "WcfNullableOf{0}", Namespace = KnownNamespace.Em2SchemasUri)]
    public sealed class WcfNullable<T> where T : struct
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        [DataMember(Name = "Value")]
        private T value;

        /// <summary>
        /// Initializes a new instance of the <see cref="WcfNullable{T}"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public WcfNullable(T value)
        {
            // No null check is needed because T is a value type.
            this.value = value;
        }

        /// <summary>
        /// Gets the actual value.
        /// </summary>
        public T Value
        {
            get { return value; }
        }

        /// <summary>
        /// Converts implicity the WCF nullable value into a nullable value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A nullable value.</returns>
        public static implicit operator T?(WcfNullable<T> value)
        {
            // A null wrapper maps to a null Nullable, so the conversion never throws.
            if (value == null)
                return null;

            return value.Value;
        }

        /// <summary>
        /// Converts implicity the nullable value into a WCF nullable.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A WCF nullable value.</returns>
        public static implicit operator WcfNullable<T>(T? value)
        {
            // An empty Nullable becomes a null reference, not a wrapper holding default(T).
            if (!value.HasValue)
                return null;

            return new WcfNullable<T>(value.Value);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A bare T compares equal to a wrapper of the same value, so Equals is not symmetric
            // with T.Equals.
            if (obj is T)
                return value.Equals((T)obj);

            var wcfValue = obj as WcfNullable<T>;
            if (wcfValue == null)
                return false;

            return value.Equals(wcfValue.Value);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the inner value, so a wrapper and its raw value share a hash code, consistent
            // with Equals.
            return value.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return value.ToString();
        }
    }
}
