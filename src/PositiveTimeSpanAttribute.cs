/*
 * A validation attribute that accepts a TimeSpan value only when it is non-negative, or only when
 * it is strictly positive if AllowZero is false.
 */
using System.ComponentModel.DataAnnotations;

namespace FendaVia.Renrivan;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public sealed class PositiveTimeSpanAttribute : ValidationAttribute
{
    public PositiveTimeSpanAttribute()
    {
        this.AllowZero = true;
    }

    public bool AllowZero { get; set; }

    public override bool IsValid(object value)
    {
        if (value is TimeSpan timeSpan)
        {
            return this.AllowZero ? timeSpan >= TimeSpan.Zero : timeSpan > TimeSpan.Zero;
        }

        // Null and values of any other type are reported as valid.
        return true;
    }
}
