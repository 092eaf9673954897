/*
 * States of a long-running operation, with 0 meaning still in progress.
 */
namespace FendaVia.Renrivan
{
    public enum LongRunningOperationState
    {
        InProgress = 0,
        Succeed = 1,
        Failed = 2,
    }
}
