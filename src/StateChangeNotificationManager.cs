using System;
using FendaVia.Renrivan.Threading;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Represents a thread-safe state-change notification mechanism.
    /// </summary>
    public sealed class StateChangeNotificationManager
    {
        /// <summary>
        /// The time-service to use.
        /// </summary>
        private readonly ITimeService timeService;

        /// <summary>
        /// The wait state changed event
        /// </summary>
        private readonly MultiThreadEvent waitStateChangedEvent;

        /// <summary>
        /// Last state change time
        /// </summary>
        private DateTime lastStateChangeTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateChangeNotificationManager"/> class.
        /// </summary>
        /// <param name="timeService">The time service to use.</param>
        public StateChangeNotificationManager(ITimeService timeService)
        {
            ValidationHelper.IsNotNull(timeService, "timeService");

            this.timeService = timeService;
            this.waitStateChangedEvent = new MultiThreadEvent();
            // Times are rounded to milliseconds so that a caller that passes back a returned value
            // compares equal with the stored one.
            this.lastStateChangeTime = DateTimeHelper.RoundToMilliseconds(timeService.GetCurrentUtcTime());
        }

        /// <summary>
        /// Notifies changes in this instance.
        /// </summary>
        public void NotifyChanges()
        {
            // The event object doubles as the lock for lastStateChangeTime, since DateTime writes
            // are not atomic.
            lock (this.waitStateChangedEvent)
            {
                this.lastStateChangeTime = DateTimeHelper.RoundToMilliseconds(this.timeService.GetCurrentUtcTime());
            }

            // The event is released outside the lock, so woken waiters can re-read the time
            // without contention.
            this.waitStateChangedEvent.Release();
        }

        /// <summary>
        /// Waits for a change notified after the given time, or until the timeout elapses.
        /// </summary>
        /// <param name="lastNotificationTime">The time of the last change known by the caller.</param>
        /// <param name="timeout">The maximum duration to wait.</param>
        /// <returns>The time of the last notified change.</returns>
        public DateTime WaitChanges(DateTime lastNotificationTime, TimeSpan timeout)
        {
            DateTime clientStateChangeTime;
            lock (this.waitStateChangedEvent)
            {
                clientStateChangeTime = this.lastStateChangeTime;
            }

            // The caller waits only if it has already seen the latest change; otherwise the newer
            // time is returned at once.
            if (lastNotificationTime >= clientStateChangeTime)
            {
                // A timeout returns the unchanged time, which the caller can recognize because it
                // equals the value it passed in.
                waitStateChangedEvent.Wait(timeout);

                lock (this.waitStateChangedEvent)
                {
                    clientStateChangeTime = this.lastStateChangeTime;
                }
            }

            return clientStateChangeTime;
        }
    }
}
