using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Linq.Expressions;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Extension methods for System.Collections.Generic namespace
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Calculate a weighted average using <see cref="IEnumerable{TValue}"/> extension method.
        /// </summary>
        public static double WeightedAverage(
            this IEnumerable<IWeightedValue<double>> source)
        {
            ValidationHelper.IsNotNull(source, nameof(source));

            return source.WeightedAverage(e => e.Value);
        }

        /// <summary>
        /// Calculate weighted average using <see cref="IEnumerable{TValue}"/> extension method.
        /// </summary>
        public static double WeightedAverage(
            this IEnumerable<IWeightedValue<int>> source)
        {
            ValidationHelper.IsNotNull(source, nameof(source));

            return source.WeightedAverage(e => e.Value);
        }

        /// <summary>
        /// Calculate a weighted average using <see cref="IEnumerable{IWeightedValue}"/> extension method.
        /// </summary>
        public static double WeightedAverage<TValue>(
            this IEnumerable<IWeightedValue<TValue>> source,
            Func<IWeightedValue<TValue>, double> selector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(selector, nameof(selector));

            var result = 0d;
            var weightSum = 0d;

            // Lazy sources are enumerated once here, so the weighted sum and the weight total
            // always come from the same pass.
            foreach (var element in source)
            {
                // The int selector result is widened to double before multiplying, so large
                // products do not wrap around as int arithmetic would.
                result += selector(element) * element.Weight;
                weightSum += element.Weight;
            }

            // An empty source, or weights summing to zero or less, cannot be divided; both throw
            // the same "no elements" error. Example: values 2 and 4 with weights 1 and 3 give (2*1
            // + 4*3) / 4 = 3.5.
            if (weightSum > 0)
            {
                return result / weightSum;
            }

            throw new InvalidOperationException(CommonResources.NoElements);
        }

        /// <summary>
        /// Calculate a weighted average using <see cref="IEnumerable{IWeightedValue}"/> extension method.
        /// </summary>
        public static double WeightedAverage<TValue>(
            this IEnumerable<IWeightedValue<TValue>> source,
            Func<IWeightedValue<TValue>, int> selector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(selector, nameof(selector));

            var result = 0d;
            var weightSum = 0d;

            foreach (var element in source)
            {
                result += selector(element) * element.Weight;
                weightSum += element.Weight;
            }

            // Same rule as the double overload: a zero or negative weight total throws instead of
            // returning NaN or infinity.
            if (weightSum > 0)
            {
                return result / weightSum;
            }

            throw new InvalidOperationException(CommonResources.NoElements);
        }

        /// <summary>
        /// Search for the first element satisfying predicate
        /// </summary>
        /// <returns><see cref="int"/> Index of the first element satisfying predicate or <see cref="null"/> if not found</returns>
        public static int? IndexOf<T>(
            this IEnumerable<T> sequence,
            Func<T, bool> predicate)
        {
            ValidationHelper.IsNotNull(sequence, nameof(sequence));
            ValidationHelper.IsNotNull(predicate, nameof(predicate));

            // The index counts every element visited, so it is zero-based within the enumeration
            // order of the sequence.
            var i = 0;
            foreach (var item in sequence)
            {
                if (predicate(item))
                {
                    return i;
                }
                i++;
            }

            // Null rather than -1 signals "not found"; callers must check HasValue.
            return null;
        }

        /// <summary>
        /// Behaves like <see cref="Select"/>, but also selects items in sub-collections.
        /// </summary>
        /// <typeparam name="TSource">Source collection type</typeparam>
        /// <typeparam name="TResult">Resulted collection type</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="collectionSelector">Function for selecting collection of same type of items</param>
        /// <param name="resultSelector">Result selector function</param>
        /// <returns>Projected collection containing all items of source collection</returns>
        public static IEnumerable<TResult> RecursiveSelect<TSource, TResult>(
            this IEnumerable<TSource> source,
            Func<TSource, IEnumerable<TSource>> collectionSelector,
            Func<TSource, TResult> resultSelector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(collectionSelector, nameof(collectionSelector));
            ValidationHelper.IsNotNull(resultSelector, nameof(resultSelector));

            using (var enumeratorSource = source.GetEnumerator())
                while (enumeratorSource.MoveNext())
                {
                    // Null elements are skipped entirely, together with their children, so the
                    // selectors never receive null.
                    if (enumeratorSource.Current is null) continue;
                    // Parent is yielded before its children (pre-order, depth first). A cycle in
                    // the child graph recurses without end.
                    yield return resultSelector(enumeratorSource.Current);

                    var childCollection = collectionSelector(enumeratorSource.Current);

                    // A null child collection is treated as a leaf.
                    if (childCollection is null) continue;
                    foreach (var item in childCollection.RecursiveSelect(collectionSelector, resultSelector))
                    {
                        yield return item;
                    }
                }
        }

        /// <summary>
        /// Behaves like <see cref="Select"/>, but also selects items in sub-collections.
        /// </summary>
        /// <typeparam name="TSource">Source collection type</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="collectionSelector">Function for selecting collection of same time of items</param>
        /// <returns>Projected collection containing all items of source collection</returns>
        public static IEnumerable<TSource> RecursiveSelect<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, IEnumerable<TSource>> collectionSelector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(collectionSelector, nameof(collectionSelector));

            // The identity result selector makes this return the flattened source items
            // themselves.
            return source.RecursiveSelect(collection => collectionSelector(collection), result => result);
        }

        /// <summary>
        /// Behaves like <see cref="Concat{TSource}"/>, but can concat multiple sequences
        /// </summary>
        /// <typeparam name="TSource">Collection type</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="otherSources">Other sources to concat</param>
        public static IEnumerable<TSource> Concat<TSource>(
            this IEnumerable<TSource> source,
            IEnumerable<IEnumerable<TSource>> otherSources)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            // Every inner sequence is checked up front, because a null one would only fail later,
            // during lazy enumeration.
            ValidationHelper.AllItemsAreNotNull(otherSources, nameof(otherSources));

            var result = source;

            // The chain is built lazily; nothing is enumerated until the result is read.
            foreach (var otherSource in otherSources)
            {
                result = result.Concat(otherSource);
            }

            return result;
        }

        /// <summary>
        /// Check if all items in sequence have the same value returned from selector function
        /// </summary>
        /// <typeparam name="TSource">Collection type</typeparam>
        /// <typeparam name="T">Selector function result type</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="selector">Selector function</param>
        /// <returns>True if all items in sequence have the same value returned from selector function, otherwise false</returns>
        public static bool AllValuesEqual<TSource, T>(
            this IEnumerable<TSource> source,
            Func<TSource, T> selector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(selector, nameof(selector));

            using (var enumerator = source.GetEnumerator())
            {
                // An empty sequence counts as all values equal.
                if (!enumerator.MoveNext())
                {
                    return true;
                }

                var check = selector(enumerator.Current);
                while (enumerator.MoveNext())
                {
                    // Object.Equals is used, so two null results compare equal and value types are
                    // boxed for comparison.
                    if (!Equals(selector(enumerator.Current), check))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Create <see cref="IEnumerable{T}"/> out of the object - result will contain at single element
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="obj">Object to covert to enumerable</param>
        /// <returns>Instance of <see cref="IEnumerable{T}"/> containing the object</returns>
        public static IEnumerable<T> AsEnumerable<T>(this T obj)
        {
            // Null is rejected eagerly only when the iterator is first enumerated, because this
            // method is an iterator block.
            ValidationHelper.IsNotNull<object>(obj, nameof(obj));

            yield return obj;
        }

        /// <summary>
        /// Check if all items in a sequence are in ascending order
        /// </summary>
        /// <typeparam name="TSource">Collection type</typeparam>
        /// <param name="source">Sequence of items</param>
        /// <returns>True if all items in sequence are in ascending order, otherwise false</returns>
        public static bool IsOrdered<TSource>(
            this IEnumerable<TSource> source)
            where TSource : IComparable
        {
            ValidationHelper.IsNotNull(source, nameof(source));

            return source.IsOrdered(element => element);
        }

        /// <summary>
        /// Check if all items in a sequence are ordered by selected property in ascending order
        /// </summary>
        /// <typeparam name="TSource">Collection type</typeparam>
        /// <typeparam name="T">Type of proeprty by which are items ordered</typeparam>
        /// <param name="source">Sequence of items</param>
        /// <param name="selector">Method used to select property of an item to be checked</param>
        /// <returns>True if all items in sequence are ordered by selected property in ascending order, otherwise false</returns>
        public static bool IsOrdered<TSource, T>(
            this IEnumerable<TSource> source,
            Func<TSource, T> selector)
            where T : IComparable
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(selector, nameof(selector));

            using (var enumerator = source.GetEnumerator())
            {
                // An empty or single-element sequence counts as ordered.
                if (!enumerator.MoveNext())
                {
                    return true;
                }

                var previous = selector(enumerator.Current);
                while (enumerator.MoveNext())
                {
                    var current = selector(enumerator.Current);
                    // Equal neighbours are allowed, so this checks non-descending order. Example:
                    // 1, 2, 2, 3 is ordered, while 1, 3, 2 is not.
                    if (previous.CompareTo(current) > 0)
                    {
                        return false;
                    }

                    previous = current;
                }

                return true;
            }
        }

        /// <summary>
        /// Return given sequence or an empty sequence if given sequence is null
        /// </summary>
        /// <typeparam name="T">Sequence item type</typeparam>
        /// <param name="source">Source sequence</param>
        /// <returns>Given source sequence or an empty sequence if given one is null</returns>
        public static IEnumerable<T> DefaultIfNull<T>(
            this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Check if two collections of different types are equal based on given predicate (when first {TFirst} element satisfies predicate with
        /// second {TSecond} element, they are considered equal).
        /// </summary>
        /// <typeparam name="TFirst">First collection type</typeparam>
        /// <typeparam name="TSecond">Second collection type</typeparam>
        /// <param name="first">First collection to compare</param>
        /// <param name="second">Second collection to compare</param>
        /// <param name="predicate">Predicate based on which collections are considered as equal</param>
        /// <returns>True if collections are equal, otherwise false</returns>
        public static bool SequenceEqual<TFirst, TSecond>(
            this IEnumerable<TFirst> first,
            IEnumerable<TSecond> second,
            Func<TFirst, TSecond, bool> predicate)
        {
            ValidationHelper.IsNotNull(first, nameof(first));
            ValidationHelper.IsNotNull(second, nameof(second));
            ValidationHelper.IsNotNull(predicate, nameof(predicate));

            using (var firstIterator = first.GetEnumerator())
            using (var secondIterator = second.GetEnumerator())
            {
                while (firstIterator.MoveNext())
                {
                    // The first sequence is longer than the second.
                    if (!secondIterator.MoveNext())
                    {
                        return false;
                    }

                    if (!predicate(firstIterator.Current, secondIterator.Current))
                    {
                        return false;
                    }
                }

                // The second sequence still has items, so it is longer.
                if (secondIterator.MoveNext())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each method extension
        /// </summary>
        public static void ForEach<T>(
            this IEnumerable<T> items,
            Action<T> action)
        {
            ValidationHelper.IsNotNull(items, nameof(items));
            ValidationHelper.IsNotNull(action, nameof(action));

            foreach (var item in items)
            {
                // The action runs in enumeration order and stops at the first exception, leaving
                // earlier actions applied.
                action(item);
            }
        }

        /// <summary>
        /// Determines whether every element of a sequence satisfies a condition
        /// </summary>
        /// <returns>true if every element of the sequence passes the test in the specified predicate, or if the sequence is empty; otherwise, false. </returns>
        public static bool TrueForAll<T>(
            this IEnumerable<T> items,
            Predicate<T> check)
        {
            ValidationHelper.IsNotNull(items, nameof(items));
            ValidationHelper.IsNotNull(check, nameof(check));

            foreach (var item in items)
            {
                if (!check(item))
                {
                    return false;
                }
            }

            // An empty sequence passes.
            return true;
        }

        /// <summary>
        /// AddRange extension method
        /// </summary>
        public static void AddRange<T>(
            this ICollection<T> collection,
            IEnumerable<T> items)
        {
            ValidationHelper.IsNotNull(collection, nameof(collection));
            ValidationHelper.IsNotNull(items, nameof(items));

            foreach (var item in items)
            {
                // Items are added one at a time; an exception part-way leaves the earlier items in
                // the collection.
                collection.Add(item);
            }
        }

        /// <summary>
        /// AddRange extension method
        /// </summary>
        public static void AddRange<T>(
            this ICollection<T> collection,
            params T[] items)
        {
            ValidationHelper.IsNotNull(collection, nameof(collection));
            ValidationHelper.IsNotNull(items, nameof(items));

            collection.AddRange((IEnumerable<T>)items);
        }

        /// <summary>
        /// Dispose all items in a collection
        /// </summary>
        public static void Dispose<T>(
            this IEnumerable<T> items)
            where T : IDisposable
        {
            ValidationHelper.IsNotNull(items, nameof(items));

            foreach (var item in items)
            {
                // A null item throws NullReferenceException, and items after a throwing Dispose
                // are not disposed.
                item.Dispose();
            }
        }

        /// <summary>
        /// Perform to sorted list using given key and return element selectors
        /// </summary>
        /// <typeparam name="TSource">Type of elements in given source</typeparam>
        /// <typeparam name="TKey">Type of returned key</typeparam>
        /// <param name="source">Source to perform sorted list from</param>
        /// <param name="keySelector">Selector that will provide key to use from <see cref="TSource"/> element</param>
        /// <returns>New isntance of <see cref="SortedList{TKey,TSource}"/> from given source</returns>
        public static SortedList<TKey, TSource> ToSortedList<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(keySelector, nameof(keySelector));

            return ToSortedList<TSource, TKey, TSource>(
                source,
                keySelector,
                item => item);
        }

        /// <summary>
        /// Perform to sorted list using given key and return element selectors
        /// </summary>
        /// <typeparam name="TSource">Type of elements in given source</typeparam>
        /// <typeparam name="TKey">Type of returned key</typeparam>
        /// <typeparam name="TElement">Type of returned element</typeparam>
        /// <param name="source">Source to perform sorted list from</param>
        /// <param name="keySelector">Selector that will provide key to use from <see cref="TSource"/> element</param>
        /// <param name="elementSelector">Selector that will provide element to use from a <see cref="TSource"/> element</param>
        /// <returns>New isntance of <see cref="SortedList{TKey,TElement}"/> from given source</returns>
        public static SortedList<TKey, TElement> ToSortedList<TSource, TKey, TElement>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            Func<TSource, TElement> elementSelector)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(keySelector, nameof(keySelector));
            ValidationHelper.IsNotNull(elementSelector, nameof(elementSelector));

            var result = new SortedList<TKey, TElement>();

            foreach (var item in source)
            {
                // SortedList.Add throws on a duplicate or null key, so keys must be unique and
                // non-null.
                result.Add(
                    keySelector(item),
                    elementSelector(item));
            }

            return result;
        }

        /// <summary>
        /// Sort items in <paramref name="items"/> (base on <paramref name="predicate"/> method) in the same order
        /// as given <paramref name="referenceItems"/>
        /// </summary>
        /// <typeparam name="T">Type of elements in <paramref name="items"/> sequence</typeparam>
        /// <typeparam name="TReferenceItem">Type of elements in <paramref name="referenceItems"/> sequence</typeparam>
        /// <param name="items">Elements of <see cref="T"/> to sort in the same order as <see cref="TReferenceItem"/>]</param>
        /// <param name="referenceItems">Elements of <see cref="TReferenceItem"/>i to use as a template for <see cref="T"/> elements sort</param>
        /// <param name="predicate">Method called to match <see cref="T"/> and <see cref="TReferenceItem"/> to determine their position mapping</param>
        /// <returns>Elements of <see cref="T"/> both source and reference ones have a element</returns>
        public static IEnumerable<T> SameOrder<T, TReferenceItem>(
            this IReadOnlyCollection<T> items,
            IReadOnlyCollection<TReferenceItem> referenceItems,
            Func<T, TReferenceItem, bool> predicate)
        {
            ValidationHelper.IsNotNull(items, nameof(items));
            ValidationHelper.IsNotNull(referenceItems, nameof(referenceItems));
            ValidationHelper.IsNotNull(predicate, nameof(predicate));
            // Counts must match, but because Single is used, each reference item must also match
            // exactly one item, or Single throws.
            ContractReboot.Requires<ArgumentException>(items.Count == referenceItems.Count, null);

            using (var iterator = referenceItems.GetEnumerator())
            {
                while (iterator.MoveNext())
                {
                    var referenceItem = iterator.Current;
                    // Each reference item rescans all items, so the cost is count squared.
                    yield return items.Single(item => predicate(item, referenceItem));
                }
            }
        }

        /// <summary>
        /// Adds an element to the queue, removing the oldest elements
        /// while the queue already holds the max content.
        /// </summary>
        /// <param name="queue">The queue to add the element to.</param>
        /// <param name="element">The element to be added</param>
        /// <param name="maxContent">The max content allowed in the queue.</param>
        public static void Enqueue<T>(
            this Queue<T> queue,
            T element,
            int maxContent)
        {
            // Zero or negative capacity is rejected, because the queue could never accept the
            // element.
            ContractReboot.Requires<ArgumentOutOfRangeException>(maxContent > 0, null);
            ValidationHelper.IsNotNull(queue, nameof(queue));

            if (queue.Count < maxContent)
            {
                queue.Enqueue(element);
                return;
            }

            // Drops the oldest element, then retries; the recursion removes as many as needed when
            // the queue is already over capacity. Example: with 5 items and maxContent 3, it
            // dequeues 3 times and ends at 3.
            queue.Dequeue();
            queue.Enqueue(element, maxContent);
        }

        /// <summary>
        /// Behaves the same as <see cref="Enumerable.OrderBy{TSource,TKey}(IEnumerable{TSource},Func{TSource,TKey})"/> or <see cref="Enumerable.OrderByDescending{TSource,TKey}(IEnumerable{TSource},Func{TSource,TKey})"/>,
        /// but using parameter instead of separate method to define order
        /// </summary>
        /// <typeparam name="TSource">Type of items in collection</typeparam>
        /// <typeparam name="TKey">Key type to order by</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="keySelector">Function to select key for each item in collection</param>
        /// <param name="order">Order to apply to collection</param>
        /// <returns>Sorted sequence</returns>
        public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            SortOrder order)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(keySelector, nameof(keySelector));
            ValidationHelper.IsDefined(order, nameof(order));

            // Any defined value other than Ascending sorts descending.
            return order == SortOrder.Ascending
                ? source.OrderBy(keySelector)
                : source.OrderByDescending(keySelector);
        }

        /// <summary>
        /// Behaves the same as <see cref="Enumerable.ThenBy{TSource,TKey}(IOrderedEnumerable{TSource},Func{TSource,TKey})"/> or <see cref="Enumerable.ThenByDescending{TSource,TKey}(IOrderedEnumerable{TSource},Func{TSource,TKey})"/>,
        /// but using parameter instead of separate method to define order
        /// </summary>
        /// <typeparam name="TSource">Type of items in collection</typeparam>
        /// <typeparam name="TKey">Key type to order by</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="keySelector">Function to select key for each item in collection</param>
        /// <param name="order">Order to apply to collection</param>
        /// <returns>Sorted sequence</returns>
        public static IOrderedEnumerable<TSource> ThenBy<TSource, TKey>(
            this IOrderedEnumerable<TSource> source,
            Func<TSource, TKey> keySelector,
            SortOrder order)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsNotNull(keySelector, nameof(keySelector));
            ValidationHelper.IsDefined(order, nameof(order));

            return order == SortOrder.Ascending
                ? source.ThenBy(keySelector)
                : source.ThenByDescending(keySelector);
        }

        /// <summary>
        /// Splits collection to collections with fixed chunk size.
        /// </summary>
        /// <typeparam name="T">Sequence element type</typeparam>
        /// <param name="source">Source sequence</param>
        /// <param name="chunkSize">Size of each chunk</param>
        /// <exception cref="ArgumentNullException">Thrown when source is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when chunk size is smaller than 1</exception>
        public static IEnumerable<IReadOnlyList<T>> Split<T>(
            this IEnumerable<T> source,
            int chunkSize)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsGreaterThan(chunkSize, 0);

            // A single enumerator is shared with Take, so each chunk continues where the previous
            // one stopped and the source is read once.
            using var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Each chunk is materialised before it is yielded; the last chunk may be shorter.
                // Example: 7 items with size 3 give 3, 3, 1.
                yield return Take(enumerator, chunkSize);
            }
        }

        /// <summary>
        /// Convert an <see cref="IReadOnlyList{T}"/> into a <see cref="ReadOnlyCollection{T}"/>
        /// </summary>
        /// <typeparam name="T">Type of collection element</typeparam>
        /// <param name="list">List to convert</param>
        /// <returns>New instance of<see cref="ReadOnlyCollection{T}"/></returns>
        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IReadOnlyList<T> list)
        {
            ValidationHelper.IsNotNull(list, nameof(list));
            // ReadOnlyCollection needs an IList, so the wrapper adapts the read-only list without
            // copying; changes to the underlying list show through.
            return new(new ReadOnlyListWrapper<T>(list));
        }

        /// <summary>
        /// Convert an <see cref="IList{T}"/> into a <see cref="IReadOnlyList{T}"/>
        /// </summary>
        /// <typeparam name="T">Type of collection element</typeparam>
        /// <param name="list">List to convert</param>
        /// <returns>Converted collection or the same collection if its type is <see cref="IReadOnlyList{T}"/></returns>
        public static IReadOnlyList<T> AsReadOnlyList<T>(this IList<T> list)
        {
            ValidationHelper.IsNotNull(list, nameof(list));

            // A list that already implements IReadOnlyList is returned as-is, so it can still be
            // modified through a cast.
            return list as IReadOnlyList<T> ?? new ListWrapper<T>(list);
        }

        /// <summary>
        /// Convert a <see cref="ICollection{T}"/> into a <see cref="IReadOnlyCollection{T}"/>
        /// </summary>
        /// <typeparam name="T">Type of collection element</typeparam>
        /// <param name="collection">Collection to convert</param>
        /// <returns>New instance of <see cref="IReadOnlyCollection{T}"/></returns>
        public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this ICollection<T> collection)
        {
            ValidationHelper.IsNotNull(collection, nameof(collection));

            // This is a view, not a copy; later changes to the collection are visible.
            return new CollectionWrapper<T>(collection);
        }

        /// <summary>
        /// Takes a page slice from a collection.
        /// </summary>
        /// <typeparam name="T">Collection element type</typeparam>
        /// <param name="source">Source collection</param>
        /// <param name="start">Page start index</param>
        /// <param name="size">Page size</param>
        /// <returns>New instance of page</returns>
        /// <exception cref="ArgumentNullException">Thrown when source is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when start index is less than 0 or size is less than or equal to 0</exception>
        /// <exception cref="InvalidOperationException">Thrown when start index is more than required size</exception>
        public static Page<T> Paginate<T>(this IEnumerable<T> source, int start, int size)
        {
            ValidationHelper.IsNotNull(source, nameof(source));
            ValidationHelper.IsGreaterOrEqualThan(start, 0);
            ValidationHelper.IsGreaterThan(size, 0);

            return Page<T>.CreateFrom(source, start, size);
        }

        /// <summary>
        /// Filter the elements of an IEnumerable<T> based on their type (determined dynamically)
        /// </summary>
        /// <typeparam name="T">Type of the elements in the sequence</typeparam>
        /// <param name="sequence">Input sequence of elements</param>
        /// <param name="type">Type of the elements selected</param>
        /// <returns>Instance of IEnumerable<T> containing elements of sequence which are _assignable to_ type</returns>
        /// <remarks>Unlike the standard Cast and OfType methods, this one filters elements based on
        /// the assignability they have to the supplied runtime type; no knowledge of the target
        /// type is required.</remarks>
        public static IEnumerable<T> OfType<T>(this IEnumerable<T> sequence, Type type)
        {
            ValidationHelper.IsNotNull(sequence, nameof(sequence));
            ValidationHelper.IsNotNull(type, nameof(type));

            // IsInstanceOfType is false for null, so null elements are dropped.
            return sequence.Where(o => type.IsInstanceOfType(o));
        }

        /// <summary>
        /// Filter the elements of an IQueryable<T> based on their type (determined dynamically)
        /// </summary>
        /// <typeparam name="T">Type of the elements in the sequence</typeparam>
        /// <param name="sequence">Input sequence of elements</param>
        /// <param name="type">Type of the elements selected</param>
        /// <returns>Instance of IQueryable<T> containing elements of sequence which are _assignable to_ type</returns>
        /// <remarks>Unlike the standard Cast and OfType methods, this one filters elements based on
        /// the assignability they have to the supplied runtime type; no knowledge of the target
        /// type is required.</remarks>
        public static IQueryable<T> OfType<T>(this IQueryable<T> sequence, Type type)
        {
            ValidationHelper.IsNotNull(sequence, nameof(sequence));
            ValidationHelper.IsNotNull(type, nameof(type));

            // A LINQ provider must be able to translate Type.IsInstanceOfType, or it evaluates on
            // the client or throws.
            return sequence.Where(o => type.IsInstanceOfType(o));
        }

        private static IReadOnlyList<T> Take<T>(IEnumerator<T> enumerator, int count)
        {
            var result = new InternalList<T>();
            // The caller has already advanced onto the first element, so Current is taken before
            // MoveNext is called again.
            do
            {
                result.Add(enumerator.Current);
                count -= 1;
            }
            while (count != 0 && enumerator.MoveNext());
            return result;
        }

        internal sealed class InternalList<T> : List<T>
        {
        }

        internal sealed class ListWrapper<T> : CollectionWrapper<T>, IReadOnlyList<T>
        {
            private readonly IList<T> items;
            public ListWrapper(IList<T> items)
                : base(items)
            {
                ValidationHelper.IsNotNull(items, nameof(items));

                this.items = items;
            }

            /// <summary>
            /// Indexing is delegated, so out-of-range indexes throw whatever the underlying list
            /// throws.
            /// </summary>
            public T this[int index] => items[index];
        }

        internal class CollectionWrapper<T> : IReadOnlyCollection<T>
        {
            private readonly ICollection<T> items;

            public CollectionWrapper(ICollection<T> items)
            {
                ValidationHelper.IsNotNull(items, nameof(items));

                this.items = items;
            }

            public int Count => items.Count;

            public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        internal sealed class ReadOnlyListWrapper<T> : IList<T>
        {
            private readonly IReadOnlyList<T> items;

            public ReadOnlyListWrapper(IReadOnlyList<T> items)
            {
                ValidationHelper.IsNotNull(items, nameof(items));

                this.items = items;
            }

            public int Count => items.Count;

            /// <summary>
            /// All mutating members throw NotSupportedException, matching IsReadOnly.
            /// </summary>
            public bool IsReadOnly => true;

            public T this[int index]
            {
                get => items[index];
                set => throw new NotSupportedException();
            }

            public int IndexOf(T item)
            {
                for (var i = 0; i < items.Count; i += 1)
                {
                    if (Equals(items[i], item))
                    {
                        return i;
                    }
                }

                return -1;
            }

            void IList<T>.Insert(int index, T item) => throw new NotSupportedException();

            void IList<T>.RemoveAt(int index) => throw new NotSupportedException();

            void ICollection<T>.Add(T item) => throw new NotSupportedException();

            void ICollection<T>.Clear() => throw new NotSupportedException();

            public bool Contains(T item) => items.Contains(item);

            public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

            public void CopyTo(T[] array, int arrayIndex)
            {
                // There are no bounds checks up front; a too-small array throws part-way after
                // some elements have already been copied.
                for (int i = 0, j = arrayIndex; i < items.Count; i += 1, j += 1)
                {
                    array[j] = items[i];
                }
            }

            bool ICollection<T>.Remove(T item) => throw new NotSupportedException();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
