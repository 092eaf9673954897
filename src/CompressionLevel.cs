/*
 * Named compression levels on a 0 to 9 scale, with Default at 5.
 */
namespace FendaVia.Renrivan
{
    public enum CompressionLevel
    {
        NoCompression = 0,
        BestSpeed = 1,
        Default = 5,
        BestCompression = 9,
    }
}
