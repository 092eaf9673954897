namespace FendaVia.Renrivan.Graphs.Dgml
{
    /// <summary>
    /// Represents a list of <see cref="DgmlNode"/> objects that can be accessed by index or ID.
    /// </summary>
    public sealed class DgmlNodeCollection : DgmlIdentifiableObjectCollectionBase<DgmlNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlNodeCollection"/> class.
        /// </summary>
        internal DgmlNodeCollection(DgmlDirectedGraph graph)
            : base(graph)
        {
            ValidationHelper.IsNotNull(graph, "graph");
        }

        /// <summary>
        /// Adds the specified ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        public DgmlNode Add(string id)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");

            // The id is also used as the label.
            return this.Add(id, id);
        }

        /// <summary>
        /// Adds the specified ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="label">The label.</param>
        public DgmlNode Add(string id, string label)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            // Throws on a duplicate id.
            var node = new DgmlNode(this.Graph, id, label);
            this.Add(node);

            return node;
        }
    }
}
