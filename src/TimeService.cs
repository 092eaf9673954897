using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Implements a local-machine version of the <see cref="ITimeService" />. This class is intended to be used in a client side context.
    /// </summary>
    public sealed class TimeService : ITimeService
    {
        /// <summary>
        /// The time zone of this service.
        /// </summary>
        private readonly TimeZoneInfo timeZone;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeService"/> class. By default this constructor is for client environment.
        /// If you use this one in server side context, the result from <see cref="TimeServiceExtensions.GetCurrentMachineLocalTime"/> might be not exact 
        /// due to the fact that server execution can be delayed or exact time of execution is unknown (1-2 seconds before invocation or 1-2 seconds after returning).
        /// </summary>
        public TimeService()
        {
            // UTC is used as the site zone, so site-local and UTC times are the same with this
            // constructor.
            this.timeZone = TimeZoneInfo.Utc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeService"/> class.
        /// </summary>
        /// <param name="site">The <see cref="SiteApplication"/>.</param>
        public TimeService(SiteApplication site)
        {
            // A null site throws NullReferenceException here, not ArgumentNullException.
            this.timeZone = site.TimeZone;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeService"/> class.
        /// </summary>
        /// <param name="timeZone">The <see cref="TimeZoneInfo"/>.</param>
        public TimeService(TimeZoneInfo timeZone)
        {
            ValidationHelper.IsNotNull(timeZone, "timeZone");
            this.timeZone = timeZone;
        }

        /// <summary>
        /// Gets the <see cref="TimeZoneInfo"/>.
        /// </summary>
        /// <value>The time zone information available from the .NET Framework.</value>
        public TimeZoneInfo TimeZone
        {
            get
            {
                return this.timeZone;
            }
        }

        /// <summary>
        /// Gets the current UTC time.
        /// </summary>
        /// <returns>The current UTC time.</returns>
        public DateTime GetCurrentUtcTime()
        {
            // The clock is the local machine's; no network time is consulted.
            return DateTime.UtcNow;
        }
    }
}
