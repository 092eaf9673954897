using System;
using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Renrivan.Threading
{
    /// <summary>
    /// Provide extension methods for the <see cref="SemaphoreSlim"/> class to entering it with a cancellation token.
    /// </summary>
    public static class CancellableSemaphore
    {
        /// <summary>
        /// Provide a <see cref="SemaphoreSlim"/> that can be canceled.
        /// </summary>
        private class CancellableSemaphoreInternal : IDisposable
        {
            /// <summary>
            /// The semaphore slim.
            /// </summary>
            private SemaphoreSlim semaphoreSlim;

            /// <summary>
            /// The task of the <see cref="SemaphoreSlim"/>'s awaiter.
            /// </summary>
            private Task awaitTask;

            /// <summary>
            /// Initializes a new instance of the <see cref="CancellableSemaphoreInternal"/> class.
            /// </summary>
            /// <param name="semaphoreSlim">The semaphore.</param>
            /// <param name="awaitTask">The awaiter task.</param>

            public CancellableSemaphoreInternal(SemaphoreSlim semaphoreSlim, Task awaitTask)
            {
                this.semaphoreSlim = semaphoreSlim;
                this.awaitTask = awaitTask;
            }

            /// <inheritdoc />
            public void Dispose()
            {
                // The semaphore is released only if the wait completed successfully, and the field
                // is cleared so a second Dispose does not release twice.
                if (awaitTask?.Status == TaskStatus.RanToCompletion)
                {
                    semaphoreSlim.Release();
                    awaitTask = null;
                }
            }
        }

        /// <summary>
        /// Enters the <see cref="SemaphoreSlim"/> asynchronously with a cancellation token.
        /// </summary>
        /// <param name="semaphore">The semaphore.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The lock disposable if the semaphore has been entered, unless an <see cref="OperationCanceledException"/> is thrown.
        /// </returns>
        public static async Task<IDisposable> WaitWithCancellationAsync(
            this SemaphoreSlim semaphore,
            CancellationToken cancellationToken)
        {
            // A cancelled wait throws from the await below, so no disposable is returned and
            // nothing has to be released.
            var task = semaphore.WaitAsync(cancellationToken);
            await task.ConfigureAwait(false);
            // Disposing the returned object releases the semaphore once.
            return new CancellableSemaphoreInternal(semaphore, task);
        }
    }
}
