/*
 * Validates pagination arguments and hands the query to Page<T>.CreateFrom. Start must be zero or
 * more, and size must be at least one.
 */
namespace FendaVia.Renrivan;

public static class QueryableExtensions
{
    public static Page<T> Paginate<T>(this IQueryable<T> source, int start, int size)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        ValidationHelper.IsGreaterOrEqualThan(start, 0);
        ValidationHelper.IsGreaterThan(size, 0);

        return Page<T>.CreateFrom(source, start, size);
    }
}
