namespace FendaVia.Renrivan
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    ///     Color represent a RGBA standardized color model.
    /// </summary>
    public sealed class Color
    {

        private static readonly string HexadecimalColorFormatPattern = "#{0}{1}{2}";
        private static readonly string RgbColorFormatPattern = "rgb({0}, {1}, {2})";
        private static readonly string RgbaColorFormatPattern = "rgba({0}, {1}, {2}, {3})";
        /// <summary>
        /// The leading '#' is optional and exactly six hex digits are required, so there is no form
        /// that carries alpha.
        /// </summary>
        private static readonly Regex HexadecimalColorRegex = new Regex("^#?(?<R>[\\da-fA-F]{2})(?<G>[\\da-fA-F]{2})(?<B>[\\da-fA-F]{2})$", RegexOptions.Compiled);
        /// <summary>
        /// Up to three digits are accepted, so "rgb(300, 0, 0)" matches and byte.Parse throws
        /// OverflowException instead of the ArgumentException below.
        /// </summary>
        private static readonly Regex RgbColorRegex = new Regex(@"^rgb\(\s*(?<R>\d{1,3})\s*,\s*(?<G>\d{1,3})\s*,\s*(?<B>\d{1,3})\s*\)$", RegexOptions.Compiled);
        /// <summary>
        /// The alpha group may match an empty string, e.g. "rgba(1, 2, 3, )", which then fails in
        /// float.Parse with a FormatException instead of the ArgumentException below.
        /// </summary>
        private static readonly Regex RgbaColorRegex = new Regex(@"^rgba\(\s*(?<R>\d{1,3})\s*,\s*(?<G>\d{1,3})\s*,\s*(?<B>\d{1,3})\s*,\s*(?<A>[0,1]?[.]?\d{0,2})\s*\)$", RegexOptions.Compiled);

        /// <summary>
        ///     Initializes a new instance of the <see cref="Color" /> class.
        /// </summary>
        /// <param name="alpha">The alpha or opacity byte</param>
        /// <param name="red">The red byte</param>
        /// <param name="green">The green byte</param>
        /// <param name="blue">The blue byte</param>
        private Color(byte alpha, byte red, byte green, byte blue)
        {
            this.A = alpha;
            this.R = red;
            this.G = green;
            this.B = blue;
        }

        /// <summary>
        ///     Gets the alpha or opacity byte value
        /// </summary>
        public byte A { get; }

        /// <summary>
        ///     Gets the red byte value
        /// </summary>
        public byte R { get; }

        /// <summary>
        ///     Gets the green byte value
        /// </summary>
        public byte G { get; }

        /// <summary>
        ///     Gets the blue byte value
        /// </summary>
        public byte B { get; }

        /// <summary>
        ///     Determines whether the specified object instances are considered equal.
        /// </summary>
        /// <param name="colorA">First color to compare.</param>
        /// <param name="colorB">Second color to compare.</param>
        /// <returns>
        ///     <value>true</value> if the specified objects are equal; otherwise, <value>false</value>.
        /// </returns>
        public static bool operator ==(Color colorA, Color colorB)
        {
            // The static object.Equals returns true when both are null, false when only one is,
            // and calls the override otherwise.
            return Equals(colorA, colorB);
        }

        /// <summary>
        ///     Determines whether the specified object instances are not considered equal.
        /// </summary>
        /// <param name="colorA">First color to compare.</param>
        /// <param name="colorB">Second color to compare.</param>
        /// <returns>
        ///     <value>true</value> if the specified objects are not equal; otherwise, <value>false</value>.
        /// </returns>
        public static bool operator !=(Color colorA, Color colorB)
        {
            return !(colorA == colorB);
        }

        /// <summary>
        ///     Creates a color from an RGB aggregate byte
        /// </summary>
        /// <param name="r">The red byte</param>
        /// <param name="g">The green byte</param>
        /// <param name="b">The blue byte</param>
        /// <returns>New Color instance</returns>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            // Alpha 255 means fully opaque.
            return new Color(255, r, g, b);
        }

        /// <summary>
        ///     Creates a color from an ARGB aggregate byte
        /// </summary>
        /// <param name="a">The alpha or opacity byte</param>
        /// <param name="r">The red byte</param>
        /// <param name="g">The green byte</param>
        /// <param name="b">The blue byte</param>
        /// <returns>New Color instance</returns>
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color(a, r, g, b);
        }

        /// <summary>
        /// Parse a string to a color.
        /// </summary>
        /// <param name="stringColor">The input color string.</param>
        /// <returns>Returns a new Color</returns>
        /// <exception cref="ArgumentException">If the input string cannot be parsed to a Color.</exception>
        public static Color FromString(string stringColor)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(stringColor, nameof(stringColor));

            // Try to match hexadecimal color
            Match match = HexadecimalColorRegex.Match(stringColor);
            // The three patterns are anchored and begin differently, so at most one of them can
            // match; their order does not change the result.
            if (match.Success)
            {
                // Hex text carries no alpha, so the colour comes back fully opaque.
                return FromRgb(
                    byte.Parse(match.Groups["R"].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                    byte.Parse(match.Groups["G"].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                    byte.Parse(match.Groups["B"].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }

            // Try to match RGB color
            match = RgbColorRegex.Match(stringColor);
            if (match.Success)
            {
                return FromRgb(
                    byte.Parse(match.Groups["R"].Value, NumberStyles.Any, CultureInfo.InvariantCulture),
                    byte.Parse(match.Groups["G"].Value, NumberStyles.Any, CultureInfo.InvariantCulture),
                    byte.Parse(match.Groups["B"].Value, NumberStyles.Any, CultureInfo.InvariantCulture));
            }

            // Try to match RGBA color
            match = RgbaColorRegex.Match(stringColor);
            if (match.Success)
            {
                return FromArgb(
                    FloatToByteFormat(float.Parse(match.Groups["A"].Value, NumberStyles.Any, CultureInfo.InvariantCulture)),
                    byte.Parse(match.Groups["R"].Value, NumberStyles.Any, CultureInfo.InvariantCulture),
                    byte.Parse(match.Groups["G"].Value, NumberStyles.Any, CultureInfo.InvariantCulture),
                    byte.Parse(match.Groups["B"].Value, NumberStyles.Any, CultureInfo.InvariantCulture));
            }

            // Reached only when no pattern matched, including text with surrounding spaces, since
            // all patterns are anchored.
            throw new ArgumentException(string.Format(CommonResources.InvalidFormatColorString, stringColor));
        }

        /// <summary>
        /// Verify if a color string representation is valid.
        /// </summary>
        /// <param name="stringColor">The input color string.</param>
        /// <returns>Returns true if the string matches a supported color format; otherwise, false.</returns>
        public static bool IsValid(string stringColor)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(stringColor, nameof(stringColor));

            // A true result means only that a pattern matched; FromString can still throw for
            // out-of-range channel or alpha values.
            return HexadecimalColorRegex.IsMatch(stringColor)
                    || RgbColorRegex.IsMatch(stringColor)
                        || RgbaColorRegex.IsMatch(stringColor);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
        /// <returns><value>true</value> if the specified <see cref="Object" /> is equal to this instance; otherwise, <value>false</value>.</returns>
        public override bool Equals(object? obj)
        {
            // Alpha is compared too, so FromArgb(0, 10, 20, 30) differs from FromRgb(10, 20, 30);
            // GetHashCode must keep reading only the channels compared here.
            if (obj is not Color color)
            {
                return false;
            }

            if (this.R != color.R)
            {
                return false;
            }

            if (this.G != color.G)
            {
                return false;
            }

            if (this.B != color.B)
            {
                return false;
            }

            if (this.A != color.A)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Reads the channels that Equals compares, so that equal colours hash alike; XOR lets
            // different colours share a value, e.g. (255, 1, 2, 3) and (255, 0, 0, 0) both give 255.
            return this.A ^ this.R ^ this.G ^ this.B;
        }

        /// <summary>
        /// Converts the Color to a HEX string format (#FF00FF).
        /// </summary>
        /// <returns>The color as a HEX string.</returns>
        public string ToHexadecimalString()
        {
            // X2 writes two uppercase hex digits per channel, e.g. 10 gives "0A", so FromString
            // reads the output back; alpha is dropped and returns as 255.
            return string.Format(
                CultureInfo.InvariantCulture,
                HexadecimalColorFormatPattern,
                this.R.ToString("X2", CultureInfo.InvariantCulture),
                this.G.ToString("X2", CultureInfo.InvariantCulture),
                this.B.ToString("X2", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts the Color to a RGB string format (rgb(255, 0, 68)).
        /// </summary>
        /// <returns>The color as a RGB string.</returns>
        public string ToRgbString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                RgbColorFormatPattern,
                this.R.ToString("G", CultureInfo.InvariantCulture),
                this.G.ToString("G", CultureInfo.InvariantCulture),
                this.B.ToString("G", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts the Color to a RGBA string format (rgba(255, 0, 68, 0.8)).
        /// </summary>
        /// <returns>The color as a RGBA string.</returns>
        public string ToRgbaString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                RgbaColorFormatPattern,
                this.R.ToString("G", CultureInfo.InvariantCulture),
                this.G.ToString("G", CultureInfo.InvariantCulture),
                this.B.ToString("G", CultureInfo.InvariantCulture),
                ByteToFloatFormat(this.A).ToString("G", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Retrieves the color string representation.
        /// </summary>
        /// <returns>Returns the HEX representation by default.</returns>
        public override string ToString()
        {
            // Hex drops alpha, so transparency does not survive a round trip through this text.
            return this.ToHexadecimalString();
        }

        /// <summary>
        /// Convert a 0-1f float to a 0-255 byte representation for color usage.
        /// </summary>
        /// <param name="a">Original 0-1f float representation.</param>
        /// <returns>Returns a 0-255 byte representation for color usage.</returns>
        private static byte FloatToByteFormat(float a)
        {
            // Convert.ToByte rounds to the nearest whole number, ties to even, and throws
            // OverflowException once the product passes 255.5, e.g. for an alpha of 1.5, which the
            // pattern accepts.
            return Convert.ToByte(a * 255);
        }

        /// <summary>
        /// Convert a 0-255 byte representation to a 0-1f float for color usage.
        /// </summary>
        /// <param name="a">Original byte representation.</param>
        /// <returns>Returns a 0-1f float for color usage.</returns>
        private static float ByteToFloatFormat(byte a)
        {
            // Rounding to one decimal makes the rgba text lossy: alpha 204 gives 0.8, but 128
            // (127.5 rounded to even on parse of "0.5") writes back as 0.5 and any byte from 242
            // up writes as 1.
            return (float)Math.Round(a / 255f, 1);
        }
    }
}
