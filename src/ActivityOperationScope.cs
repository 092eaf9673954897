/*
 * Switches the trace correlation activity to a given id for the life of a using block and restores
 * the previous id on Dispose, tracing transfer, start and stop events through the given
 * TraceSource. If the id already matches the current activity, nothing is traced or changed.
 */
using System.Diagnostics;

namespace FendaVia.Renrivan;

public sealed class ActivityOperationScope : IDisposable
{
	public ActivityOperationScope(TraceSource source, object instance, Guid id) : this(source, instance?.GetType()?.Name, id)
	{
		ValidationHelper.IsNotNull(source);
		ValidationHelper.IsNotNull(instance);
	}

	public ActivityOperationScope(TraceSource source, string? name, Guid id)
	{
		ValidationHelper.IsNotNull(source);
		ValidationHelper.IsNotNullOrWhiteSpace(name);
		ValidationHelper.IsValidId(id);

		this.source = source;
		this.name = name;
		previousId = Trace.CorrelationManager.ActivityId;

		// The transfer is traced before the switch so it is logged under the old activity, and the
		// start after it, under the new one.
		if (Trace.CorrelationManager.ActivityId != id)
		{
			this.source.TraceTransfer(0, null!, id);
			Trace.CorrelationManager.ActivityId = id;
			this.source.TraceStart(this.name);
		}
	}

	public void Dispose()
	{
		if (Trace.CorrelationManager.ActivityId != previousId)
		{
			source.TraceStop(name);
			source.TraceTransfer(0, null!, previousId);
			Trace.CorrelationManager.ActivityId = previousId;
		}

		GC.SuppressFinalize(this);
	}

	private readonly Guid previousId;
	private readonly TraceSource source;
	private readonly string? name;
}
