/*
 * Relates a DateTime to a calendar of periods through current and next lookups, and adds a
 * TimeSpan.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface IPeriodicCalendar
    {
        DateTime GetCurrent(DateTime dateTime);
        
        DateTime GetNext(DateTime dateTime);

        DateTime Add(DateTime dateTime, TimeSpan value);
    }
}
