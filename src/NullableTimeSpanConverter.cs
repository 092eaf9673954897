using System;
using System.ComponentModel;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides a type converter to convert nullable <see cref="TimeSpan"/> objects to other representations and
    /// vice versa.
    /// </summary>
    public sealed class NullableTimeSpanConverter:NullableConverter
    {
        /// <summary>
        /// Constructs a nullable time span converter.
        /// </summary>
        public NullableTimeSpanConverter():base(typeof(Nullable<TimeSpan>))
        {}
    }
}
