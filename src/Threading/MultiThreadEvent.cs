using System;
using System.Threading;

namespace FendaVia.Renrivan.Threading
{
    /// <summary>
    /// Allows to halt execution of a thread until an event occurs.
    /// </summary>
    public sealed class MultiThreadEvent
    {
        /// <summary>
        /// The synchronization object.
        /// </summary>
        private readonly object sync;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiThreadEvent"/> class.
        /// </summary>
        public MultiThreadEvent()
        {
            this.sync = new object();
        }

        /// <summary>
        /// Wait for a notification, infinitly.
        /// </summary>
        public void Wait()
        {
            this.Wait(Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Wait for a notification, during a specific time.
        /// </summary>
        /// <param name="timeout">A <see cref="TimeSpan"/> representing the amount of time to wait; or <see cref="Timeout.InfiniteTimeSpan"/> to wait indefinitely.</param>
        /// <returns>True if a notification is received; otherwise, false.</returns>
        public bool Wait(TimeSpan timeout)
        {
            // Monitor.Wait releases the lock while waiting, so Release can enter it. A pulse sent
            // before this call starts waiting is lost.
            lock (this.sync)
                return Monitor.Wait(this.sync, timeout);
        }

        /// <summary>
        /// Notification to release current or next waiter.
        /// </summary>
        public void Release()
        {
            // Wakes every thread currently waiting; with no waiter present, the notification has
            // no effect.
            lock (this.sync)
                Monitor.PulseAll(this.sync);
        }
    }
}
