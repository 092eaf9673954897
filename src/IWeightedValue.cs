/*
 * Pairs a covariant value with a double weight.
 */
namespace FendaVia.Renrivan
{
    public interface IWeightedValue<out TValue>
    {
        TValue Value { get; }
        
        double Weight { get; }
    }
}
