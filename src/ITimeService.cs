/*
 * Supplies the current UTC time together with a TimeZoneInfo.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface ITimeService
    {
        TimeZoneInfo TimeZone { get; }

        DateTime GetCurrentUtcTime();
    }
}
