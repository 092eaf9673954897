using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides helper methods for strings and string formatting.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Extends string.Format with the CurrentCulture as the default for the IFormatProvider
        /// used.
        /// </summary>
        /// <param name="format">string format.</param>
        /// <param name="arguments">string arguments.</param>
        /// <returns>A formatted string.</returns>
        public static string FormatCurrentCulture(this string format, params object[] arguments)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(arguments, "arguments");
            // Arguments are formatted with the thread's current culture, so numbers and dates
            // differ between machines; use the invariant form for stored or parsed text.
            return string.Format(CultureInfo.CurrentCulture, format, arguments);
        }

        /// <summary>
        /// Extends string.Format with the CurrentUICulture as the default for the IFormatProvider
        /// used.
        /// </summary>
        /// <param name="format">string format.</param>
        /// <param name="arguments">string arguments.</param>
        /// <returns>A formatted string.</returns>
        public static string FormatCurrentUICulture(this string format, params object[] arguments)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(arguments, "arguments");
            return string.Format(CultureInfo.CurrentUICulture, format, arguments);
        }

        /// <summary>
        /// Extends string.Format with the InvariantCulture as the default for the IFormatProvider
        /// used.
        /// </summary>
        /// <param name="format">string format.</param>
        /// <param name="arguments">string arguments.</param>
        /// <returns>A formatted string.</returns>
        public static string FormatInvariantCulture(this string format, params object[] arguments)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(arguments, "arguments");
            return string.Format(CultureInfo.InvariantCulture, format, arguments);
        }

        /// <summary>
        /// Extends string.Format with the InstalledUICulture as the default for the IFormatProvider
        /// used.
        /// </summary>
        /// <param name="format">string format.</param>
        /// <param name="arguments">string arguments.</param>
        /// <returns>A formatted string.</returns>
        public static string FormatInstalledUICulture(this string format, params object[] arguments)
        {
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(arguments, "arguments");
            // InstalledUICulture is the culture of the operating system install, unaffected by
            // per-thread culture changes.
            return string.Format(CultureInfo.InstalledUICulture, format, arguments);
        }

        /// <summary>
        /// Appends a string formatted with the CurrentCulture, followed by a line terminator.
        /// </summary>
        /// <param name="value">The string builder.</param>
        /// <param name="format">The string format.</param>
        /// <param name="arguments">The string arguments.</param>
        public static void AppendLine(this StringBuilder value, string format, params object[] arguments)
        {
            ValidationHelper.IsNotNull(value, "value");
            ValidationHelper.IsNotNull(format, "format");
            ValidationHelper.IsNotNull(arguments, "arguments");
            // The formatted text uses the current culture, and AppendLine then adds
            // Environment.NewLine.
            value.AppendFormat(CultureInfo.CurrentCulture, format, arguments);
            value.AppendLine();
        }

        /// <summary>
        /// Indicates whether the string is null or white space.
        /// </summary>
        /// <param name="value">The string value to test.</param>
        /// <returns>True if the string is null or white space, false otherwise.</returns>
        public static bool IsNullOrWhiteSpace(string value)
        {
            // A null string counts as whitespace, and so does an empty one, because the loop does
            // not run.
            if (value != null)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    if (!char.IsWhiteSpace(value[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a new string whose first character is converted to lower case.
        /// </summary>
        /// <param name="string">A string.</param>
        /// <returns>A new string with the operation applied.</returns>
        public static string ToLowerFirstLetter(this string @string)
        {
            ValidationHelper.IsNotNull(@string, "string");
            ValidationHelper.IsNotEmpty(@string, "string");

            // Casing uses the current culture, so the result can differ by culture; for example
            // 'I' lowers to a dotless i in Turkish.
            char character = char.ToLower(@string[0], CultureInfo.CurrentCulture);
            // Only the first char changes; a string that starts with a surrogate pair is left with
            // that pair unchanged.
            return character + @string.Remove(0, 1);
        }

        /// <summary>
        /// Returns a new string whose first character is converted to upper case.
        /// </summary>
        /// <param name="string">A string.</param>
        /// <returns>A new string with the operation applied.</returns>
        public static string ToUpperFirstLetter(this string @string)
        {
            ValidationHelper.IsNotNull(@string, "string");
            ValidationHelper.IsNotEmpty(@string, "string");

            char character = char.ToUpper(@string[0], CultureInfo.CurrentCulture);
            return character + @string.Remove(0, 1);
        }

        /// <summary>
        /// Converts value to string, convert null to <see cref="CommonResources.NullValue" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The value as string or <see cref="CommonResources.NullValue" />.</returns>
        public static string ToString(object value)
        {
            if (value == null)
            {
                return CommonResources.NullValue;
            }

            return value.ToString();
        }

        /// <summary>
        /// Computes a hash-code given a list of objects.
        /// </summary>
        /// <param name="firstValue">The first value.</param>
        /// <param name="nextValues">The next values.</param>
        /// <returns>The hash-code result from the original list of object.</returns>
        public static int ComputeHashCode(object firstValue, params object[] nextValues)
        {
            ValidationHelper.IsNotNull(nextValues, "nextValues");

            StringBuilder stringBuilder = new StringBuilder();
            // A null first value appends nothing, so it hashes the same as an empty string.
            stringBuilder.Append(firstValue);
            for (int index = 0; index < nextValues.Length; index++)
            {
                // The separator keeps ("ab","c") from hashing like ("a","bc"), though values that
                // themselves contain "|" can still collide.
                stringBuilder.Append("|");
                stringBuilder.Append(nextValues[index]);
            }

            // string.GetHashCode is randomized per process in .NET, so this hash must never be
            // stored or compared across runs.
            return stringBuilder.ToString().GetHashCode();
        }

        /// <summary>
        /// Computes a hash-code given a list of objects.
        /// </summary>
        /// <param name="objects">The objects.</param>
        /// <returns>The hash-code result from the original list of object.</returns>
        public static int ComputeHashCode(IReadOnlyList<object> objects)
        {
            ValidationHelper.IsNotNull(objects, "objects");
            // An empty list is rejected, so the enumerator below always yields at least one item.
            ContractReboot.Requires<ArgumentException>(objects.Count > 0);

            StringBuilder stringBuilder = new StringBuilder();
            using (IEnumerator<object> enumerator = objects.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    stringBuilder.Append(enumerator.Current);
                    while (enumerator.MoveNext())
                    {
                        stringBuilder.Append("|");
                        stringBuilder.Append(enumerator.Current);
                    }
                }
            }

            return stringBuilder.ToString().GetHashCode();
        }

        /// <summary>
        /// Provides an equivalent of the EndsWith(char value) without doing a culture aware comparison.
        /// </summary>
        /// <param name="string">The string to search on.</param>
        /// <param name="value">The character to search for.</param>
        /// <returns>True if string ends with value.</returns>
        public static bool EndsWith(this string @string, char value)
        {
            ValidationHelper.IsNotNull(@string, "string");
            if (@string.Length == 0)
            {
                return false;
            }

            // This is an ordinal char comparison, with no culture rules applied.
            if (@string[@string.Length - 1] != value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Truncates the specified string to the given length.
        /// </summary>
        /// <param name="string">String to truncate.</param>
        /// <param name="length">Requested length.</param>
        /// <returns>Truncated string.</returns>
        public static string Truncate(this string @string, int length)
        {
            ValidationHelper.IsNotNull(@string, "string");
            // A length of 0 is allowed and returns an empty string for any non-empty input.
            ValidationHelper.IsGreaterOrEqualThan(length, 0);

            if (@string.Length > length)
            {
                // Cutting by char count can split a surrogate pair at the boundary.
                return @string.Substring(0, length);
            }

            return @string;
        }

        /// <summary>
        /// Transforms a System.String into a SecureString.
        /// </summary>
        /// <param name="value">The <see cref="System.String"/> to transform into a <see cref="System.Security.SecureString"/>.</param>
        /// <returns>The converted value.</returns>
        public static SecureString ConvertStringToSecureString(string value)
        {
            ValidationHelper.IsNotNull(value, "value");

            SecureString securePassword = new SecureString();
            if (value.Length > 0)
            {
                foreach (char c in value)
                {
                    securePassword.AppendChar(c);
                }
            }

            // Making the result read-only prevents callers from changing the secret after
            // conversion.
            securePassword.MakeReadOnly();
            return securePassword;
        }

        /// <summary>
        /// Transforms a System.SecureString into a System.String.
        /// </summary>
        /// <param name="value">The <see cref="System.Security.SecureString"/> to transform into a <see cref="System.String"/>.</param>
        /// <returns>The converted value.</returns>
        public static string ConvertSecureStringToString(SecureString value)
        {
            ValidationHelper.IsNotNull(value, "value");
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                // The secret is decrypted into unmanaged BSTR memory, which must be freed in every
                // path.
                valuePtr = Marshal.SecureStringToBSTR(value);
                return Marshal.PtrToStringBSTR(valuePtr);
            }
            finally
            {
                // FreeBSTR accepts IntPtr.Zero, so the finally is harmless when the conversion
                // threw before allocating.
                Marshal.FreeBSTR(valuePtr);
            }
        }
    }
}
