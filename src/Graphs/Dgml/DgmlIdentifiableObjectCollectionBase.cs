using System;
using System.Linq;

namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;
    using System.Linq;

    /// <summary>
    /// Summary description for DgmlIdentifiableObjectCollectionBase.
    /// </summary>
    public abstract class DgmlIdentifiableObjectCollectionBase<T> : DgmlCollectionBase<T>
        where T : class, IDgmlIdentifiableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlIdentifiableObjectCollectionBase{T}"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlIdentifiableObjectCollectionBase(DgmlDirectedGraph graph)
            : base(graph)
        {
            ValidationHelper.IsNotNull(graph, "graph");
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        protected override void Add(T item)
        {
            // Ids must be unique within a collection, and the comparison is ordinal and
            // case-sensitive. The check is a linear scan, so each add costs time in proportion to
            // the number of items.
            if (this.Any(e => e.Id == item.Id))
                throw new InvalidOperationException(StringHelper.FormatCurrentCulture(
                    DgmlResources.ObjectIdAlreadyExists, typeof(T).Name, item.Id));

            base.Add(item);
        }
    }
}
