/*
 * Gives an object an Id of type TKey, which is covariant because it is only returned.
 */
namespace FendaVia.Renrivan
{
    public interface IIdentifiable<out TKey>
    {
        TKey Id { get; }
    }
}
