using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq.Expressions;
using System.Net;

using Guard = Dawn.Guard;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Helper class used to validate if a condition is true and raises appropriate exceptions otherwise.
    /// </summary>
    public static partial class ValidationHelper
    {
        #region Argument Validation

        /// <summary>
        /// Checks that the two arguments are equal.
        /// </summary>
        /// <typeparam name="T">The type of the objects.</typeparam>
        /// <param name="a">The first object.</param>
        /// <param name="b">The second object.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the two arguments are not equal.
        /// </exception>
        [DebuggerStepThrough]
        public static void AreEqual<T>(T a, T b)
        {
            // Uses the static object.Equals, so two nulls count as equal and a null paired with a
            // non-null value counts as unequal without throwing.
            if (!Equals(a, b))
                throw new ArgumentException("The two arguments should be equals");
        }

        /// <summary>
        /// Checks that the two arguments are not equal.
        /// </summary>
        /// <typeparam name="T">The type of the objects.</typeparam>
        /// <param name="a">The first object.</param>
        /// <param name="b">The second object.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the two arguments are equal.
        /// </exception>
        [DebuggerStepThrough]
        public static void AreNotEqual<T>(T a, T b)
        {
            // Two nulls are equal here, so passing null for both arguments throws.
            if (Equals(a, b))
                throw new ArgumentException("The two arguments should not be equals");
        }

        /// <summary>
        /// Checks that the two arguments refer to the same object.
        /// </summary>
        /// <typeparam name="T">The type of the objects.</typeparam>
        /// <param name="a">The first object.</param>
        /// <param name="b">The second object.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the two arguments does not refer to the same object.
        /// </exception>
        [DebuggerStepThrough]
        public static void AreSame<T>(T a, T b)
            where T : class
        {
            // Compares references only, so two distinct instances with equal content fail this
            // check.
            ContractReboot.Requires<ArgumentException>(ReferenceEquals(a, b));
        }

        /// <summary>
        /// Checks that the two arguments do not refer to the same object.
        /// </summary>
        /// <typeparam name="T">The type of the objects.</typeparam>
        /// <param name="a">The first object.</param>
        /// <param name="b">The second object.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the two arguments refer to the same object.
        /// </exception>
        [DebuggerStepThrough]
        public static void AreNotSame<T>(T a, T b)
            where T : class
        {
            ContractReboot.Requires<ArgumentException>(!ReferenceEquals(a, b));
        }

        /// <summary>
        /// Checks that the value type has value.
        /// </summary>
        /// <typeparam name="T">The type that the value must have.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="value"/> is null.
        /// </exception>
        [DebuggerStepThrough]
        [Pure]
        public static void IsNotNull<T>([ValidatedNotNull] T? value, string argument = null)
            where T : struct
        {
            // Only a null Nullable fails; any present value passes, including default(T).
            Guard.Argument(value, argument).NotNull();
        }

        /// <summary>
        /// Checks the integer's value is equals to 0.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="value"/> is not equal to 0.</exception>
        [DebuggerStepThrough]
        public static void IsZero(int value, string argument = null)
        {
            // The message lambda receives the checked value, so the text reports the actual
            // number, for example "but is equal to 5".
            Guard.Argument(value, argument)
                .Require(value == 0, i => $"The value should be equal to 0 but is equal to {i}");
        }

        /// <summary>
        /// Checks the value is equals to the zero value.
        /// </summary>
        /// <typeparam name="T">Type of the value.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="zero">The zero value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="value"/> is not equal to <paramref name="zero"/>.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsZero<T>(T value, T zero, string argument = null)
            where T : IComparable
        {
            // Equality is decided by CompareTo, not Equals, so a type whose CompareTo returns 0
            // for unequal instances passes. A null value throws a NullReferenceException here
            // rather than an argument error.
            Guard.Argument(value, argument)
                .Require(value.CompareTo(zero) == 0, v => $"The argument should be equal to zero but is equal to {v}");
        }

        /// <summary>
        /// Checks the value is not equal to the zero value.
        /// </summary>
        /// <typeparam name="T">Type of the value.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="zero">The zero.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="value"/> is equal to zero.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsNotZero<T>(T value, T zero, string argument = null)
            where T : IComparable
        {
            // The zero value is supplied by the caller, so this works for any comparable type, for
            // example decimal.Zero or TimeSpan.Zero.
            Guard.Argument(value, argument)
                .Require(value.CompareTo(zero) != 0, _ => "The argument should not be equal to zero");
        }

        /// <summary>
        /// Check that the value is true
        /// </summary>
        /// <typeparam name="TException">The type of the exception.</typeparam>
        /// <param name="value">The value must be true.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsTrue<TException>(bool value, string argument = null)
            where TException : Exception, new()
        {
            // TException must have a parameterless constructor, so the thrown exception carries no
            // message or parameter name.
            Guard.Argument(value, argument).Require<TException>(value);
        }

        /// <summary>
        /// Check that the value is false
        /// </summary>
        /// <typeparam name="TException">The type of the exception.</typeparam>
        /// <param name="value">The value must be false.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsFalse<TException>(bool value, string argument = null)
            where TException : Exception, new()
        {
            Guard.Argument(value, argument).Require<TException>(!value);
        }

        /// <summary>
        /// Checks that none item of the collection is null.
        /// </summary>
        /// <typeparam name="T">The type of the items in the collection.</typeparam>
        /// <param name="collection">The source collection.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when one of the items in the collection is null.
        /// </exception>
        [DebuggerStepThrough]
        public static void AllItemsAreNotNull<T>([ValidatedNotNull] IEnumerable<T> collection, string argument = null)
            where T : class
        {
            // The null check comes before enumeration, so a null collection raises
            // ArgumentNullException rather than failing inside the loop.
            if (collection == null)
                throw new ArgumentNullException(argument, "collection != null");

            // Enumerates the whole sequence, so a lazy sequence is evaluated here and may be
            // evaluated again by the caller. An empty collection passes.
            foreach (T item in collection)
            {
                if (item == null)
                    throw new ArgumentException("for all item => item != null", argument);
            }
        }

        /// <summary>
        /// Checks that the enumeration value is defined.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="InvalidEnumArgumentException">
        /// Thrown when the value is not defined in its enumeration.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsDefined(Enum value, string argument = null)
        {
            // Flags combinations that are not single declared members are not defined values, so
            // they fail this check.
            Guard.Argument(value, argument)
                .Require<InvalidEnumArgumentException>(Enum.IsDefined(value.GetType(), value));
        }

        /// <summary>
        /// Checks that the enumeration value, if any, is defined.
        /// </summary>
        /// <typeparam name="TEnum">The enumeration type.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="InvalidEnumArgumentException">
        /// Thrown when the value is not defined in its enumeration.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsDefined<TEnum>(TEnum? value, string argument = null)
            where TEnum : struct
        {
            // A null value passes; only a present value must be a declared member of TEnum.
            Guard.Argument(value, argument)
                .Require<InvalidEnumArgumentException>(
                    value.HasValue == false || Enum.IsDefined(value.Value.GetType(), value.Value)
                    );
        }

        /// <summary>
        /// Checks if the value is greater than the reference value.
        /// </summary>
        /// <typeparam name="T">The type of the value and the reference.</typeparam>
        /// <param name="value">The value to valid.</param>
        /// <param name="reference">The reference value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="value"/> is lesser than or equal to <paramref name="reference"/>.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsGreaterThan<T>(T value, T reference, string argument = null)
            where T : IComparable
        {
            // Strict comparison: a value equal to the reference fails.
            Guard.Argument(value, argument)
                .Require<ArgumentOutOfRangeException>(value.CompareTo(reference) > 0);
        }

        /// <summary>
        /// Checks if the value is greater than the reference value.
        /// </summary>
        /// <typeparam name="T">The type of the value and the reference.</typeparam>
        /// <param name="value">The value to valid.</param>
        /// <param name="reference">The reference value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="value"/> is lesser than <paramref name="reference"/>.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsGreaterOrEqualThan<T>(T value, T reference, string argument = null)
            where T : IComparable
        {
            // Boundary is inclusive: a value equal to the reference passes.
            Guard.Argument(value, argument)
                .Require<ArgumentOutOfRangeException>(value.CompareTo(reference) >= 0);
        }

        /// <summary>
        /// Checks if the value is lesser than the reference value.
        /// </summary>
        /// <typeparam name="T">The type of the value and the reference.</typeparam>
        /// <param name="value">The value to valid.</param>
        /// <param name="reference">The reference value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="value"/> is greater than or equal to <paramref name="reference"/>.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsLessThan<T>(T value, T reference, string argument = null)
            where T : IComparable
        {
            // Strict comparison: a value equal to the reference fails.
            Guard.Argument(value, argument)
                .Require<ArgumentOutOfRangeException>(value.CompareTo(reference) < 0);
        }

        /// <summary>
        /// Checks if the value is lesser than or equal to the reference value.
        /// </summary>
        /// <typeparam name="T">The type of the value and the reference.</typeparam>
        /// <param name="value">The value to valid.</param>
        /// <param name="reference">The reference value.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="value"/> is greater than <paramref name="reference"/>.
        /// </exception>
        [DebuggerStepThrough]
        public static void IsLessOrEqualThan<T>(T value, T reference, string argument = null)
            where T : IComparable
        {
            // Boundary is inclusive: a value equal to the reference passes.
            Guard.Argument(value, argument)
                .Require<ArgumentOutOfRangeException>(value.CompareTo(reference) <= 0);
        }

        /// <summary>
        /// Checks that the length of the string is between two values.
        /// </summary>
        /// <param name="string">The string.</param>
        /// <param name="minimum">The length of the string must be greater than minimum.</param>
        /// <param name="maximum">The length of the string must be shorter than maximum.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void HasStringLength([ValidatedNotNull] string @string, int minimum, int maximum, string argument = null)
        {
            // The bounds are checked before the length, so an invalid range is reported even for a
            // string that would otherwise pass.
            IsNotNull(@string, argument);
            IsGreaterOrEqualThan(minimum, 0, argument);
            IsGreaterOrEqualThan(maximum, 0, argument);
            // A range where minimum equals maximum is allowed and requires an exact length.
            IsGreaterOrEqualThan(maximum, minimum, argument);

            // Both bounds are inclusive: with minimum 2 and maximum 5, lengths 2 through 5 pass,
            // length 6 fails.
            Guard.Argument(@string, argument)
                .Require<ArgumentOutOfRangeException>(minimum <= @string.Length && @string.Length <= maximum,
                    s => $"The specified path should have a length greater than {minimum} " +
                         $"and shorter than {maximum} but has a length of {s.Length}");
        }

        /// <summary>
        /// Checks that the value is contain in the interval [minValue, maxValue].
        /// </summary>
        /// <typeparam name="T">Type of the value.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="minValue">The interval's lower endpoint.</param>
        /// <param name="maxValue">The interval's higher endpoint.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsBetween<T>(T value, T minValue, T maxValue, string argument = null)
            where T : IComparable
        {
            // Closed interval: both endpoints are accepted. If minValue is greater than maxValue,
            // every value fails.
            Guard.Argument(value, argument)
                .Require<ArgumentOutOfRangeException>(value.CompareTo(minValue) >= 0 && value.CompareTo(maxValue) <= 0);
        }

        /// <summary>
        /// Checks that the value is contain in the interval [minValue, maxValue].
        /// </summary>
        /// <typeparam name="T">Type of the value.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="minValue">The interval's lower endpoint.</param>
        /// <param name="maxValue">The interval's higher endpoint.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsBetween<T>([ValidatedNotNull] T? value, T minValue, T maxValue, string argument = null)
            where T : struct, IComparable
        {
            // A null value is accepted; only a present value is range-checked.
            if (value.HasValue)
                IsBetween(value.Value, minValue, maxValue, argument);
        }

        /// <summary>
        /// Checks that the date is UTC.
        /// </summary>
        /// <param name="dateTime">The date to check if is in UTC.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the date time kind is not 'Utc'.</exception>
        [DebuggerStepThrough]
        public static void IsUtcDateTime(DateTime dateTime, string argument = null)
        {
            // Unspecified kind fails, not only Local.
            Guard.Argument(dateTime, argument)
                .Require(dateTime.Kind == DateTimeKind.Utc, time => $"The specified date time should be UTC, but have the {time.Kind} kind");
        }

        /// <summary>
        /// Checks that the date is UTC.
        /// </summary>
        /// <param name="dateTime">The date to check if is in UTC.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the date time kind is not 'Utc'.</exception>
        [DebuggerStepThrough]
        public static void IsUtcDateTime(DateTime? dateTime, string argument = null)
        {
            // Null is accepted; only a present value must be UTC.
            if (dateTime.HasValue)
                IsUtcDateTime(dateTime.Value, argument);
        }

        /// <summary>
        /// Checks that the date is local.
        /// </summary>
        /// <param name="dateTime">The date to check if is in Local.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the date time kind is not 'Local'.</exception>
        [DebuggerStepThrough]
        public static void IsLocalDateTime(DateTime dateTime, string argument = null)
        {
            Guard.Argument(dateTime, argument)
                .Require(dateTime.Kind == DateTimeKind.Local, time => $"The specified date time should be local, but have the {time.Kind} kind");
        }

        /// <summary>
        /// Checks that the date is local.
        /// </summary>
        /// <param name="dateTime">The date to check if is in Local.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when the date time kind is not 'Local'.</exception>
        [DebuggerStepThrough]
        public static void IsLocalDateTime([ValidatedNotNull] DateTime? dateTime, string argument = null)
        {
            // Null is accepted; only a present value must have the Local kind.
            if (dateTime.HasValue)
                IsLocalDateTime(dateTime.Value, argument);
        }

        /// <summary>
        /// Checks if the identifier is a valid <see cref="Guid"/>.
        /// </summary>
        /// <param name="id">The identifier to check.</param>
        /// <param name="parameterName">The parameter Name.</param>
        /// <returns>
        /// The parsed <see cref="Guid"/>.
        /// </returns>
        public static Guid IsValidGuid(string id, string parameterName)
        {
            // Null is rejected before parsing, so a null id raises ArgumentNullException rather
            // than ArgumentException.
            IsNotNull(id, parameterName);

            // The exception message is the parameter name itself; no parameter name is set on the
            // exception.
            if (!Guid.TryParse(id, out Guid result))
                throw new ArgumentException(parameterName);

            // A syntactically valid but all-zero Guid is still rejected after parsing.
            IsValidId(result, parameterName);

            return result;
        }

        /// <summary>
        /// Checks that the identifier is valid (not empty).
        /// </summary>
        /// <param name="id">The identifier to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsValidId(Guid id, string argument = null)
        {
            // Guid.Empty is the only value treated as invalid.
            Guard.Argument(id, argument)
                 .Require(id != Guid.Empty, v => $"The specified ID should be valid but '{id}' is not");
        }

        /// <summary>
        /// Checks that the identifier is valid (not empty).
        /// </summary>
        /// <param name="id">The identifier to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsValidId([ValidatedNotNull] Guid? id, string argument = null)
        {
            // Null is accepted; only a present value must differ from Guid.Empty.
            if (id.HasValue)
                IsValidId(id.Value, argument);
        }

        /// <summary>
        /// Checks that the file name is a valid directory name.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsDirectoryName(string value, string argument = null)
        {
            Guard.Argument(value, argument)
                .Require(FendaVia.Renrivan.IO.PathHelper.IsDirectoryName(value), v =>
                    "The specified path should be a directory path, but '" + v + "' is not");
        }

        /// <summary>
        /// Checks that the file name is a valid file name .
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsFileName(string value, string argument = null)
        {
            Guard.Argument(value, argument)
                .Require(FendaVia.Renrivan.IO.PathHelper.IsFileName(value), v =>
                    "The specified path should be a file name, but '" + v + "' is not");
        }

        /// <summary>
        /// Checks that the value is a rooted path.
        /// </summary>
        /// <param name="path">The value to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsRootedPath(string path, string argument = null)
        {
            // Path.IsPathRooted returns false for null, so a null path fails the requirement
            // rather than raising ArgumentNullException.
            Guard.Argument(path, argument)
                .Require(Path.IsPathRooted(path), v =>
                    "The path should be rooted, but '" + v + "' is not");
        }

        /// <summary>
        /// Checks that the value is a valid port.
        /// </summary>
        /// <param name="port">The value to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsValidTcpPort(int port, string argument = null)
        {
            // Port 0 is accepted along with the full range up to 65535, inclusive at both ends.
            Guard.Argument(port, argument)
                .Require<ArgumentOutOfRangeException>(port >= IPEndPoint.MinPort && port <= IPEndPoint.MaxPort,
                    i => "port >= 0 && port <= 65535");
        }

        /// <summary>
        /// Checks that <paramref name="dateTime"/> does not contains milliseconds.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [Obsolete("Use the HasNoMillisecond() method instead")]
        [DebuggerStepThrough]
        public static void ContainsMilliseconds(DateTime dateTime, string argument = null)
        {
            // Delegates the millisecond test to DateTimeHelper.HasMilliseconds, unlike
            // HasNoMillisecond, which reads DateTime.Millisecond directly.
            Guard.Argument(dateTime, argument)
                .Require(!DateTimeHelper.HasMilliseconds(dateTime),
                         v => $"The specified date time should not contain milliseconds: {v:O}");
        }

        /// <summary>
        /// Checks that <paramref name="dateTime"/> does not contains milliseconds.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [Obsolete("Use the HasNoMillisecond() method instead")]
        [DebuggerStepThrough]
        public static void ContainsMilliseconds([ValidatedNotNull] DateTime? dateTime, string argument = null)
        {
            if (dateTime.HasValue)
                ContainsMilliseconds(dateTime.Value, argument);
        }

        /// <summary>
        /// Checks that <paramref name="timeSpan"/> does not contains milliseconds.
        /// </summary>
        /// <param name="timeSpan">The <see cref="TimeSpan"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [Obsolete("Use the HasNoMillisecond() method instead")]
        [DebuggerStepThrough]
        public static void ContainsMilliseconds(TimeSpan timeSpan, string argument = null)
        {
            HasNoMillisecond(timeSpan, argument);
        }

        /// <summary>
        /// Checks that <paramref name="timeSpan"/> does not contains milliseconds.
        /// </summary>
        /// <param name="timeSpan">The <see cref="TimeSpan"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [Obsolete("Use the HasNoMillisecond() method instead")]
        [DebuggerStepThrough]
        public static void ContainsMilliseconds([ValidatedNotNull] TimeSpan? timeSpan, string argument = null)
        {
            HasNoMillisecond(timeSpan, argument);
        }

        /// <summary>
        /// Checks that the <paramref name="dateTime"/> does not contains milliseconds.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void HasNoMillisecond(DateTime dateTime, string argument = null)
        {
            // Only the millisecond component is checked; sub-millisecond ticks do not fail this
            // test.
            Guard.Argument(dateTime, argument)
                .Require(dateTime.Millisecond == 0,
                         v => $"The specified date time should not contains milliseconds: {v:O}");
        }

        /// <summary>
        /// Checks that the <paramref name="dateTime"/> does not contains milliseconds.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void HasNoMillisecond(DateTime? dateTime, string argument = null)
        {
            if (dateTime.HasValue)
                HasNoMillisecond(dateTime.Value, argument);
        }

        /// <summary>
        /// Checks that the <paramref name="timeSpan"/> does not contains milliseconds.
        /// </summary>
        /// <param name="timeSpan">The <see cref="TimeSpan"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void HasNoMillisecond(TimeSpan timeSpan, string argument = null)
        {
            // Uses the Milliseconds component, not TotalMilliseconds, so 1.5 seconds fails while
            // whole seconds pass.
            Guard.Argument(timeSpan, argument)
                .Require(timeSpan.Milliseconds == 0,
                         v => $"The specified time span should not contain milliseconds: {v}");
        }

        /// <summary>
        /// Checks that the <paramref name="timeSpan"/> does not contains milliseconds.
        /// </summary>
        /// <param name="timeSpan">The <see cref="TimeSpan"/> to check.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void HasNoMillisecond([ValidatedNotNull] TimeSpan? timeSpan, string argument = null)
        {
            if (timeSpan.HasValue)
                HasNoMillisecond(timeSpan.Value, argument);
        }

        /// <summary>
        /// Checks that <paramref name="end"/> is after <paramref name="start"/>.
        /// </summary>
        /// <param name="start">The start time.</param>
        /// <param name="end">The end time.</param>
        /// <param name="argument">The parameter name for the exception. Optional.</param>
        [DebuggerStepThrough]
        public static void IsAfter(DateTime? start, DateTime? end, string argument = null)
        {
            // The check is skipped when either date is null. Equal dates fail, because end must be
            // strictly later.
            if (start.HasValue && end.HasValue)
                Guard.Argument(start, argument)
                    .Require(end.Value > start.Value,
                             _ => $"The specified date must be before {end}");
        }
        #endregion
    }

    /// <summary>
    /// Marks parameters that the helper methods check for null, for use by static analysis.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public sealed class ValidatedNotNullAttribute : Attribute { }
}
