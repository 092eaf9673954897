/*
 * Sort direction, with Ascending as the zero default.
 */
namespace FendaVia.Renrivan
{
    public enum SortOrder
    {
        Ascending = 0,
        Descending = 1,
    }
}
