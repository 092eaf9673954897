using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Time service that uses the machine time.
    /// </summary>
    public sealed class MachineTimeService:ITimeService
    {
        /// <summary>
        /// Initialises new instance of the <see cref="MachineTimeService"/> class.
        /// </summary>
        public MachineTimeService()
        {}

        /// <summary>
        /// Gets time zone used by the machine.
        /// </summary>
        public TimeZoneInfo TimeZone {get {return TimeZoneInfo.Local;} }

        /// <summary>
        /// Uses the machine time <see cref="DateTime.UtcNow"/> to get the current date and time at Utc time zone.
        /// </summary>
        /// <returns>Date and time of computer in universal time.</returns>
        public DateTime GetCurrentUtcTime()
        {
            // This is always UTC, whatever TimeZone returns. Callers convert with TimeZone when
            // they need local time.
            return DateTime.UtcNow;
        }
    }
}
