/*
 * Groups a list of items into consecutive time windows of a fixed step. Each item's interval comes
 * from the selector, and the span from the earliest start to the latest end is cut into windows.
 * Each window collects the items whose intervals overlap it, and each item is paired with only its
 * overlapping part. Windows that no item overlaps are left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Helpers class for Time series <see cref="IntervalTime"/>.
    /// </summary>
    public static class TimeSeriesIntervalTimeHelper
    {
        /// <summary>
        /// Splits the specified ordered collection into groups by intervals with specified step-duration.
        /// </summary>
        /// <typeparam name="T">Any generic param.</typeparam>
        /// <param name="items">The items.</param>
        /// <param name="intervalSelector">The interval selector.</param>
        /// <param name="step">The step.</param>
        /// <returns>The original items grouped by intervals and split by step.</returns>
        public static IReadOnlyList<IntervalTimeGroupItems<T>> Split<T>(IReadOnlyList<T> items, Func<T, IntervalTime> intervalSelector, TimeSpan step)
        {
            ValidationHelper.IsNotNull(items, "items");
            ValidationHelper.IsNotNull(intervalSelector, "intervalSelector");
            // Steps end on whole seconds, so a step shorter than a second would never advance.
            ValidationHelper.IsGreaterOrEqualThan(step, TimeSpan.FromSeconds(1));

            // Materialized once so every window reuses the same intervals, and index i here
            // matches items[i]. An empty list makes Min throw, and so does an interval without a
            // start or end.
            var originalItemIntervals = items.Select(intervalSelector).ToArray();
            DateTime startOfInterval = originalItemIntervals.Min(interval => interval.Start.Value);
            DateTime endOfInterval = originalItemIntervals.Max(interval => interval.End.Value);

            List<IntervalTimeGroupItems<T>> result = new List<IntervalTimeGroupItems<T>>();
            // When the earliest start equals the latest end, the loop below would never run.
            // Instead, one one-second group holding every item is returned.
            if (startOfInterval.Equals(endOfInterval))
            {
                var mergedIntervalTime = new IntervalTime(startOfInterval, endOfInterval.AddSeconds(1));
                var finiteIntervalTime = new FiniteIntervalTime(startOfInterval, endOfInterval.AddSeconds(1));
                var groupItems = items.Select(item => new IntervalTimeGroupItem<T>(item, finiteIntervalTime));
                result.Add(new IntervalTimeGroupItems<T>(mergedIntervalTime, groupItems.ToArray()));
                return result;
            }

            while (startOfInterval < endOfInterval)
            {
                // For example, a start of 10:00:00 with a step of 15 minutes gives the window
                // 10:00:00–10:15:00.
                DateTime endOfSplittedInterval = DateTimeHelper.AddWithoutExceedMaxValue(startOfInterval, step).RoundToSeconds();
                IntervalTime splittedIntervalTime = new IntervalTime(startOfInterval, endOfSplittedInterval);

                List<IntervalTimeGroupItem<T>> groupedItems = new List<IntervalTimeGroupItem<T>>();
                for (int index = 0; index < originalItemIntervals.Length; index++)
                {
                    if (!splittedIntervalTime.OverlapsWith(originalItemIntervals[index]))
                    {
                        continue;
                    }

                    // An item spanning 09:50–10:20 gets 10:00–10:15 in that window.
                    FiniteIntervalTime overlap = new FiniteIntervalTime(
                        ComparisonHelper.Max(originalItemIntervals[index].Start.Value, splittedIntervalTime.Start.Value),
                        ComparisonHelper.Min(originalItemIntervals[index].End.Value, splittedIntervalTime.End.Value));

                    groupedItems.Add(new IntervalTimeGroupItem<T>(items[index], overlap));
                }

                if (groupedItems.Count > 0)
                {
                    result.Add(new IntervalTimeGroupItems<T>(splittedIntervalTime, groupedItems));
                }

                // This is the same expression as the window end above, so consecutive windows meet
                // without a gap or overlap.
                startOfInterval = DateTimeHelper.AddWithoutExceedMaxValue(startOfInterval, step).RoundToSeconds();
            }

            return result;
        }
    }
}
