namespace FendaVia.Renrivan.Graphs.Dgml
{
    /// <summary>
    /// Represents a list of <see cref="DgmlCategory"/> objects that can be accessed by index or ID.
    /// </summary>
    public sealed class DgmlCategoryCollection
        : DgmlIdentifiableObjectCollectionBase<DgmlCategory>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlCategoryCollection"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlCategoryCollection(DgmlDirectedGraph graph)
            : base(graph)
        {
            ValidationHelper.IsNotNull(graph, "graph");
        }

        /// <summary>
        /// Adds the specified ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        public DgmlCategory Add(string id)
        {
            // The id is also used as the label.
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");

            return this.Add(id, id);
        }

        /// <summary>
        /// Adds the specified ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="label">The label.</param>
        public DgmlCategory Add(string id, string label)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            // The category is bound to this collection's graph. A duplicate id throws when it is
            // added.
            var result = new DgmlCategory(this.Graph, id, label);
            this.Add(result);

            return result;
        }
    }
}
