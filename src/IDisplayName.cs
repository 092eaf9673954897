/*
 * Exposes a localizable display name for an object.
 */
namespace FendaVia.Renrivan
{
    public interface IDisplayName
    {
        LocalizableString DisplayName { get; }
    }
}
