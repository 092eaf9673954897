namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Base of the DGML collections, which are read by index and enumerated; items are added
    /// through the typed Add methods of each collection.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public abstract class DgmlCollectionBase<T> : ReadOnlyCollection<T>
    {
        /// <summary>
        /// The graph
        /// </summary>
        private readonly DgmlDirectedGraph graph;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlCollectionBase{T}"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlCollectionBase(DgmlDirectedGraph graph)
            : base(new List<T>())
        {
            ValidationHelper.IsNotNull(graph, "graph");

            this.graph = graph;
        }

        /// <summary>
        /// Gets the graph the collection belongs to.
        /// </summary>
        internal DgmlDirectedGraph Graph
        {
            get { return this.graph; }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        protected virtual void Add(T item)
        {
            this.Items.Add(item);
        }
    }
}
