/*
 * Receives progress reports: a nullable decimal value paired with an operation string.
 */
namespace FendaVia.Renrivan
{
    public interface IProgress
    {
        void Report(decimal? value, string operation);
    }
}
