/*
 * Context for a long-running operation that exposes an IProgress to report through.
 */
namespace FendaVia.Renrivan
{
    public interface ILongRunningOperationContext
    {
        IProgress Progress { get; }
    }
}
