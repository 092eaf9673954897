/*
 * Periodic calendar with a fixed Period and Offset. SetupOffset returns a calendar for a given
 * offset.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IStandardPeriodicCalendar : IPeriodicCalendar
    {
        TimeSpan Period { get; }
        
        TimeSpan Offset { get; }

        IStandardPeriodicCalendar SetupOffset(TimeSpan offset);
    }
}
