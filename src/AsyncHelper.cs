namespace FendaVia.Renrivan;

using System.Runtime.CompilerServices;

public static class AsyncHelper
{
	/// <summary>
	/// Uses the default thread pool scheduler so the delegate does not run on the caller's
	/// synchronization context.
	/// </summary>
	private static readonly TaskFactory TaskFactoryWithContext = new(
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
			var result = func().GetAwaiter();
			result.GetResult();
			return;
		}

		// Starting on the pool keeps continuations away from the captured context, which the
		// blocking wait below would otherwise hold.
		var task = TaskFactoryWithContext.StartNew(func);
		var unwrappedTask = task.Unwrap();
		var awaiter = unwrappedTask.GetAwaiter();
		awaiter.GetResult();
	}

	public static TResult RunSynchronously<TResult>(Func<Task<TResult>> func)
	{
		ValidationHelper.IsNotNull(func);
		var oldContext = SynchronizationContext.Current;

		// without a synchronization context, the task is awaited directly
		if (oldContext is null)
		{
			var result = func().GetAwaiter();
			return result.GetResult();
		}

		var task = TaskFactoryWithContext.StartNew(func);
		var unwrappedTask = task.Unwrap();
		var awaiter = unwrappedTask.GetAwaiter();
		return awaiter.GetResult();
	}
}
