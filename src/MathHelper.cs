using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Utility class that provides useful functions to work with numbers.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Validates a double value.
        /// </summary>
        /// <param name="value">Value that should be tested.</param>
        /// <returns><see langword="true"/> if the specified value is valid; otherwise <see langword="false"/>.</returns>
        public static bool IsValid(double value)
        {
            // NaN and both infinities are invalid. Every finite value, including zero, is valid.
            if (Double.IsNaN(value))
                return false;
            if (Double.IsInfinity(value))
                return false;

            return true;
        }

        /// <summary>
        /// Validates a double value.
        /// </summary>
        /// <param name="value">Value that should be tested.</param>
        /// <returns><see langword="true"/> if the specified value is valid; otherwise <see langword="false"/>.</returns>
        [Obsolete("Please use method IsValid now.")]
        public static bool IsValidate(Double value)
        {
            // This is kept only as a forwarder, so both names give the same answer.
            return IsValid(value);
        }

        /// <summary>
        /// Calcule the radian of the specified degrees.
        /// </summary>
        /// <param name="degrees">The degrees to be converted in radian.</param>
        /// <returns>The number of radian.</returns>
        public static double Rad(double degrees)
        {
            // For example, 180 degrees gives PI and 90 gives PI/2.
            return degrees*System.Math.PI/180;
        }

        /// <summary>
        /// Checks if the specified float value contains more digits than <paramref name="digitCount"/> parameter.
        /// This method only checks the number of digits that are contained behind of the decimal point.
        /// </summary>
        /// <param name="value">The value that should be checked for the number of digits.</param>
        /// <param name="digitCount">The maximum number of allowed digits behind of the decimal point.</param>
        /// <returns><see langword="true"/> when the value has more digits than <paramref name="digitCount"/>
        /// parameter allows, otherwise <see langword="false"/>.</returns>
        /// <exception cref="ArgumentException"><paramref name="value"/> contains negative number.</exception>
        /// <exception cref="ArgumentException"><paramref name="digitCount" /> contains zero or negative number.</exception>
        public static bool HasMoreDigits(Single value, int digitCount)
        {
            // Negative values are rejected, so a leading minus sign never reaches the split.
            ValidationHelper.IsGreaterOrEqualThan(value, 0f);
            ValidationHelper.IsGreaterThan(digitCount, 0);

            // Digits are counted in the current-culture text of the value. For example, 1.2345f
            // with digitCount 2 gives "1.2345", whose part "2345" has 4 digits, so the result is
            // true. Whole numbers such as 3 print without a separator and give false.
            string[] splittedNumber=value.ToString().Split(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray());
            if (splittedNumber.Length==1)
                return false;
            if (splittedNumber[1].Length<=digitCount)
                return false;
            return true;
        }

        /// <summary>
        /// Checks if the specified double value contains more digits than <paramref name="digitCount"/> parameter.
        /// This method only checks the number of digits that are contained behind of the decimal point.
        /// </summary>
        /// <param name="value">The value that should be checked for the number of digits.</param>
        /// <param name="digitCount">The maximum number of allowed digits behind of the decimal point.</param>
        /// <returns><see langword="true"/> when the value has more digits than <paramref name="digitCount"/>
        /// parameter allows, otherwise <see langword="false"/>.</returns>
        /// <exception cref="ArgumentException"><paramref name="value"/> contains negative number.</exception>
        /// <exception cref="ArgumentException"><paramref name="digitCount"/> contains zero or negative number.</exception>
        public static bool HasMoreDigits(double value, int digitCount)
        {
            ValidationHelper.IsGreaterOrEqualThan(value, 0.0);
            ValidationHelper.IsGreaterThan(digitCount, 0);

            // This works like the float overload. Values printed in exponent form, such as 1E-05,
            // contain no separator and give false.
            string[] splittedNumber=value.ToString().Split(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray());
            if (splittedNumber.Length==1)
                return false;
            if (splittedNumber[1].Length<=digitCount)
                return false;
            return true;
        }

        /// <summary>
        /// Cuts off the decimal part over a specified digits.
        /// This function do not make a rounding of the value.
        /// Function adds new positions with zeros on the left side of value.
        /// 245.09 -> returns 245.09 if precision = 3
        /// 245.09 -> returns 0245.09 if precision = 5
        /// 134.09999 -> returns 134.09 if precision = 2
        /// This function uses <see cref="Math.Truncate(double)"/>
        /// </summary>
        /// <param name="value">Value that should be cutted off.</param>
        /// <param name="precision">Number of digits which will be visible after cut.</param>
        /// <returns>The trancated value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The argument is less than zero.</exception>
        public static double Floor(double value, int precision)
        {
            ValidationHelper.IsGreaterOrEqualThan(precision, 0);

            // The value is scaled, cut and scaled back. For 134.09999 with precision 2, 13409.999
            // truncates to 13409 and becomes 134.09. Truncation goes toward zero, so -1.239 gives
            // -1.23.
            double pow10=Math.Pow(10D, precision);
            return Math.Truncate(value*pow10)/pow10;
        }

        /// <summary>
        /// Cuts off the decimal part over a specified digits.
        /// This function do not make a rounding of the value.
        /// Function adds new positions with zeros on the left side of value.
        /// 245.09 -> returns 245.09 if precision = 3
        /// 245.09 -> returns 0245.09 if precision = 5
        /// 134.09999 -> returns 134.09 if precision = 2
        /// This function uses <see cref="Math.Truncate(double)"/>
        /// </summary>
        /// <param name="value">Value that should be cutted off.</param>
        /// <param name="precision">Number of digits which will be visible after cut.</param>
        /// <returns>The trancated value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The argument is less than zero.</exception>
        public static decimal Floor(decimal value, int precision)
        {
            ValidationHelper.IsGreaterOrEqualThan(precision, 0);

            // The power is computed as a double and cast. Precision above 28 exceeds the decimal
            // range, so the cast throws OverflowException.
            decimal pow10=(decimal)Math.Pow(10D, precision);
            return Math.Truncate(value*pow10)/pow10;
        }

        /// <summary>
        /// Gets the percentile value from a collection of single numbers.
        /// </summary>
        /// <param name="inputs">The collection of single numbers.</param>
        /// <param name="percent">The percent value to optain.</param>
        /// <returns>A value located at passed percent.</returns>
        /// <exception cref="ArgumentNullException">One of the arguments is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="inputs"/> is an empty collection.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The percent value is out of range &lt;0,1&gt;.</exception>
        public static double GetPercentileValue(IEnumerable<double> inputs, double percent)
        {
            // The percent is checked before the inputs are read. A null inputs sequence throws
            // when OrderBy is applied.
            ValidationHelper.IsBetween(percent, 0.0, 1.0);

            // The sort works on an ascending copy, so the caller's sequence is not reordered.
            double[] sorted=inputs.OrderBy(delegate(double value){return value;}).ToArray();
            if (sorted.Length==0)
                throw new ArgumentException(StringHelper.FormatCurrentUICulture(CommonResources.NoInputsPercentileValues, "GetPercentileValue"), "inputs");

            int count=sorted.Length;
            // This is a nearest-rank percentile. For 10 values and a percent of 0.25, the rank is
            // ceil(2.5) = 3, which returns sorted[2].
            double rank=Math.Ceiling(percent*count);

            // A rank of 0 (percent 0) or 1 both map to the smallest value.
            if (rank<=1)
                return sorted[0];
            if (rank==count)
                return sorted[count-1];
            return sorted[(int)rank-1];
        }
    }
}
