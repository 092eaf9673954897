/*
 * Runs an asynchronous delegate and blocks until it completes, returning its result and rethrowing
 * its exception unwrapped rather than as an AggregateException.
 */
namespace FendaVia.Renrivan;

using System.Runtime.CompilerServices;

public static class AsyncHelper
{
	private static readonly TaskFactory DefaultSchedulerTaskFactory = new(
		CancellationToken.None,
		TaskCreationOptions.None,
		TaskContinuationOptions.None,
		TaskScheduler.Default);

	public static void RunSynchronously(Func<Task> func)
	{
		ValidationHelper.IsNotNull(func);
		var oldContext = SynchronizationContext.Current;

		// without a synchronization context, the task is awaited directly
		if (oldContext is null)
		{
			func().GetAwaiter().GetResult();
			return;
		}

		// With a context present, the delegate starts on the thread pool, where no context is
		// captured. Its awaits therefore do not need the blocked calling thread to resume, and
		// Unwrap turns the Task of Task into the inner task.
		DefaultSchedulerTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
	}

	public static TResult RunSynchronously<TResult>(Func<Task<TResult>> func)
	{
		ValidationHelper.IsNotNull(func);
		var oldContext = SynchronizationContext.Current;

		// without a synchronization context, the task is awaited directly
		if (oldContext is null)
		{
			return func().GetAwaiter().GetResult();
		}

		return DefaultSchedulerTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
	}
}
