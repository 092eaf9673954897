using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;

using Guard = Dawn.Guard;

namespace FendaVia.Renrivan
{
    public static partial class ValidationHelper
    {
        /// <summary>
        /// Checks that the reference is not null.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="value"/> is null.
        /// </exception>
        [DebuggerStepThrough]
        [Pure]
        public static void IsNotNull<T>([ValidatedNotNull] T value, string argument = null)
            where T : class
        {
            Guard.Argument(value, argument).NotNull();
        }

        /// <summary>
        /// Checks that the string is not null, empty or made of white spaces only.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="value"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown if <paramref name="value"/> is empty or blank.</exception>
        [DebuggerStepThrough]
        public static void IsNotNullOrWhiteSpace([ValidatedNotNull] string value, string argument = null)
        {
            Guard.Argument(value, argument)
                .NotNull()
                .Require(!string.IsNullOrWhiteSpace(value), _ => "The string should not be empty or white space");
        }

        /// <summary>
        /// Checks that the string is not empty.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="value"/> is empty.</exception>
        [DebuggerStepThrough]
        public static void IsNotEmpty(string value, string argument = null)
        {
            Guard.Argument(value, argument)
                .Require(value != string.Empty, _ => "The string should not be empty");
        }

        /// <summary>
        /// Checks that the identifier is valid (greater than 0).
        /// </summary>
        /// <param name="id">The identifier to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="id"/> is 0 or less.</exception>
        [DebuggerStepThrough]
        public static void IsValidId(int id, string argument = null)
        {
            Guard.Argument(id, argument)
                .Require(id > 0, v => $"The specified ID should be greater than 0 but is {v}");
        }
    }
}
