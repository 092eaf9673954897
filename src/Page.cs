using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides a way to partition a collection so that only a page of items that
    /// can be handled conveniently at a time become the focus of user's interface.
    /// </summary>
    /// <typeparam name="T">Type of the items that belong to the set.</typeparam>
    [DataContract(Name="PageOf{0}", Namespace="http://schemas.fendavia.com/renrivan/1.0.0")]
    public sealed class Page<T>:IReadOnlyList<T>
    {
        /// <summary>
        /// The private fields are serialized under the fixed contract names Data and TotalCount.
        /// Renaming the fields does not change the serialized form, but renaming these names does.
        /// </summary>
        [DataMember(Name="Data")]
        private readonly IList<T> data;

        [DataMember(Name="TotalCount")]
        private readonly int totalCount;

        /// <summary>
        /// One empty page is shared by every Empty call. No member changes data or totalCount after
        /// construction.
        /// </summary>
        private static readonly Page<T> empty=new Page<T>(new T[0], 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="Page{T}"/> class.
        /// </summary>
        /// <param name="data">A page of the result set. It cannot be <see langword="null"/>.</param>
        /// <param name="totalCount">
        /// The total number of the items that belong to the set. It must be greater than or equal to zero.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="totalCount"/> is negative.</exception>
        public Page(IReadOnlyList<T> data, int totalCount)
        {
            ValidationHelper.IsNotNull(data, "data");
            // TotalCount is not compared with the page size. A page may hold fewer or more items
            // than TotalCount suggests.
            ValidationHelper.IsGreaterOrEqualThan(totalCount, 0);

            // The items are copied, so later changes to the caller's list do not show in the page.
            this.data=data.ToArray();
            this.totalCount=totalCount;
        }

        #region IReadOnlyList<T> Members

        /// <summary>
        /// Gets the number of items in the page.
        /// </summary>
        public int Count {get {return data.Count;} }

        /// <summary>
        /// Gets the total number of the items that belong to the set.
        /// </summary>
        public int TotalCount {get {return totalCount;} }

        /// <summary>
        /// Gets the item at the specified index in the page.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than 0 -or-
        /// <paramref name="index"/> is equal to or greater than <see cref="Count"/>.</exception>
        /// <returns>The item at the specified index.</returns>
        public T this[int index] {get {return data[index];} }

        #endregion

        /// <summary>
        /// Constructs a page of items that belong to the specified set.
        /// </summary>
        /// <param name="source">A set of items of <typeparamref name="T"/>. It cannot be <see langword="null"/>.</param>
        /// <param name="start">
        /// Zero-based index of first item to include in the page. It must be greater than or equal to zero.
        /// </param>
        /// <param name="size">The number of items to include in the page. It must be greater than zero.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="start"/> is negative -or- <paramref name="size"/> is equal to or less than zero.
        /// </exception>
        public static Page<T> CreateFrom(IEnumerable<T> source, int start, int size)
        {
            ValidationHelper.IsNotNull(source, "source");
            ValidationHelper.IsGreaterOrEqualThan(start, 0);
            ValidationHelper.IsGreaterThan(size, 0);

            // The count covers the whole source before slicing, so the source is enumerated twice.
            // For 25 items with start 20 and size 10, the page holds 5 items and TotalCount is 25.
            // A start past the end gives an empty page that still carries the total.
            int totalCount=source.Count();
            return new Page<T>(source.Skip(start).Take(size).ToList(), totalCount);
        }

        /// <summary>
        /// Constructs a page of items that belong to the specified set.
        /// </summary>
        /// <param name="source">A queryable set of items of <typeparamref name="T"/>. It cannot be <see langword="null"/>.</param>
        /// <param name="start">
        /// Zero-based index of first item to include in the page. It must be greater than or equal to zero.
        /// </param>
        /// <param name="size">The number of items to include in the page. It must be greater than zero.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="start"/> is negative -or- <paramref name="size"/> is equal to or less than zero.
        /// </exception>
        public static Page<T> CreateFrom(IQueryable<T> source, int start, int size)
        {
            ValidationHelper.IsNotNull(source, "source");
            ValidationHelper.IsGreaterOrEqualThan(start, 0);
            ValidationHelper.IsGreaterThan(size, 0);

            // For a queryable source, the count and the slice are two separate queries. The page
            // follows whatever ordering the source already has.
            int totalCount=source.Count();
            return new Page<T>(source.Skip(start).Take(size).ToList(), totalCount);
        }

        /// <summary>
        /// Gets a page with no items.
        /// </summary>
        /// <returns>An immutable <see cref="Page{T}"/> with no items.</returns>
        public static Page<T> Empty()
        {
            return empty;
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator that iterates through the items of the page.
        /// </summary>
        /// <returns>An enumerator object for <see cref="Page{T}"/>.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // This enumerates the copied array, so later changes to the original source are never
            // seen.
            return data.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
