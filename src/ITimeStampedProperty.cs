/*
 * Time-keyed property that reads the value at a DateTime or adds a value at one.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface ITimeStampedProperty
    {
        ITimeStampedValue GetValue(DateTime dateTime);

        ITimeStampedValue AddValue(DateTime dateTime, object value);
    }
}
