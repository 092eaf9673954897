/*
 * Pairs an untyped value with the DateTime it is stamped with.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface ITimeStampedValue
    {
        DateTime Time { get; }
        
        object Value { get; }
    }
}
