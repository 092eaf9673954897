using System;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Extension methods for <see cref="ITimeService" /> interface.
    /// </summary>
    public static class TimeServiceExtensions
    {
        /// <summary>
        /// The default wait step duration.
        /// </summary>
        private static readonly TimeSpan DefaultWaitStepsDuration = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Gets the current UTC time in seconds, similar to the <see cref="DateTime.UtcNow"/> property, but without the milliseconds.
        /// </summary>
        /// <param name="timeService">The time service.</param>
        /// <returns>The current UTC time in seconds.</returns>
        public static DateTime GetCurrentUtcTimeInSeconds(this ITimeService timeService)
        {
            ValidationHelper.IsNotNull(timeService, "timeService");
            return timeService.GetCurrentUtcTime().RoundToSeconds();
        }

        /// <summary>
        /// Gets the current date and time.
        /// </summary>
        /// <param name="timeService">The time service.</param>
        /// <returns>The date time.</returns>
        public static DateTime GetCurrentMachineLocalTime(this ITimeService timeService)
        {
            ValidationHelper.IsNotNull(timeService, "timeService");
            // This uses the machine's own zone, not the site zone; use GetCurrentLocalTime for
            // site time.
            return timeService.GetCurrentUtcTime().ToLocalTime();
        }

        /// <summary>
        /// Gets the current site-local time.
        /// </summary>
        /// <param name="timeService">The time service.</param>
        /// <returns>The current local time.</returns>
        public static DateTime GetCurrentLocalTime(this ITimeService timeService)
        {
            ValidationHelper.IsNotNull(timeService, "timeService");
            return timeService.ConvertTimeToLocal(timeService.GetCurrentUtcTime());
        }

        /// <summary>
        /// Gets the current site-local time, without the milliseconds.
        /// </summary>
        /// <param name="timeService">The time service.</param>
        /// <returns>The current local time.</returns>
        public static DateTime GetCurrentLocalTimeInSeconds(this ITimeService timeService)
        {
            ValidationHelper.IsNotNull(timeService, "timeService");
            return timeService.GetCurrentLocalTime().RoundToSeconds();
        }

        /// <summary>
        /// Converts the specified site-local time into UTC time.
        /// </summary>
        /// <param name="service">The time service.</param>
        /// <param name="dateTime">The site-local time.</param>
        /// <returns>The UTC time.</returns>
        public static DateTime ConvertTimeToUtc(this ITimeService service, DateTime dateTime)
        {
            ValidationHelper.IsNotNull(service, "service");
            // The input must be a site-local time; a UTC kind is rejected so it is not converted
            // twice.
            ValidationHelper.IsLocalDateTime(dateTime, "dateTime");
            // Ambiguous or invalid local times around daylight-saving changes are resolved by this
            // helper using the site zone.
            return dateTime.ConvertTimeToUtcWithDaylightSavings(service.TimeZone, true);
        }

        /// <summary>
        /// Converts the specified UTC time into site-local time.
        /// </summary>
        /// <param name="service">The time service.</param>
        /// <param name="dateTime">The UTC time.</param>
        /// <returns>The site-local time.</returns>
        public static DateTime ConvertTimeToLocal(this ITimeService service, DateTime dateTime)
        {
            ValidationHelper.IsNotNull(service, "service");
            ValidationHelper.IsUtcDateTime(dateTime, "dateTime");
            return dateTime.ConvertTimeFromUtcToLocal(service.TimeZone);
        }

        /// <summary>
        /// Delays until the specified UTC time.
        /// </summary>
        /// <param name="timeService">The time service.</param>
        /// <param name="until">The UTC time to wait for.</param>
        /// <param name="cancellationToken">Allows to cancel the delay.</param>
        /// <param name="waitStepDuration">The duration of each wait step.</param>
        /// <returns>The <see cref="Task"/> object representing the wait.</returns>
        public static Task DelayUntilAsync(
            this ITimeService timeService,
            DateTime until,
            CancellationToken cancellationToken = default(CancellationToken),
            TimeSpan waitStepDuration = default(TimeSpan))
        {
            ValidationHelper.IsNotNull(timeService);
            ValidationHelper.IsUtcDateTime(until);

            // A time already passed completes at once without starting an async state machine.
            if (timeService.GetCurrentUtcTime() >= until)
            {
                return Task.CompletedTask;
            }

            return InternalDelayUntilAsync(timeService, until, cancellationToken, waitStepDuration);
        }

        private static async Task InternalDelayUntilAsync(
            this ITimeService timeService,
            DateTime until,
            CancellationToken cancellationToken = default(CancellationToken),
            TimeSpan waitStepDuration = default(TimeSpan))
        {
            // A zero or negative step means the default of 10 minutes, and larger steps are capped
            // at that value.
            var stepDuration = waitStepDuration > TimeSpan.Zero ? waitStepDuration : DefaultWaitStepsDuration;
            if (stepDuration > DefaultWaitStepsDuration)
            {
                stepDuration = DefaultWaitStepsDuration;
            }

            TimeSpan duration = until - timeService.GetCurrentUtcTime();
            // Waiting in short steps and re-reading the clock each time lets the wait follow clock
            // adjustments; for example, 25 minutes waits 10, 10, then about 5.
            while (duration >= TimeSpan.Zero)
            {
                duration = duration > stepDuration ? stepDuration : duration;
                // Cancellation throws TaskCanceledException from the delay and ends the wait.
                await Task.Delay(duration, cancellationToken).ConfigureAwait(false);
                duration = until - timeService.GetCurrentUtcTime();
            }
        }
    }
}
