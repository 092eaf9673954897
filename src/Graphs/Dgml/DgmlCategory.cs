namespace FendaVia.Renrivan.Graphs.Dgml
{
    /// <summary>
    /// Provides a semantic type for for <see cref="DgmlNode"/>s.
    /// </summary>
    public sealed class DgmlCategory : IDgmlIdentifiableObject
    {
        /// <summary>
        /// The graph.
        /// </summary>
        private readonly DgmlDirectedGraph graph;
        /// <summary>
        /// The id.
        /// </summary>
        private readonly string id;
        /// <summary>
        /// The label.
        /// </summary>
        private readonly DgmlPropertyValue label;
        /// <summary>
        /// The properties.
        /// </summary>
        private readonly DgmlPropertyValueCollection properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlCategory"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="id">The id.</param>
        /// <param name="label">The label.</param>
        internal DgmlCategory(DgmlDirectedGraph graph, string id, string label)
        {
            // A category has a required id and label and belongs to exactly one graph.
            ValidationHelper.IsNotNull(graph, "graph");
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            // The collection must exist before the label is added to it.
            this.properties = new DgmlPropertyValueCollection(graph);
            this.graph = graph;
            this.id = id;
            // The label is stored as a property value under the graph's shared Label property, not
            // as a plain field.
            this.label = this.properties.Add(this.graph.LabelProperty, label);
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return this.label.Value; }
            // Unlike DgmlNode.Label, this setter does not validate, so null or blank labels can be
            // set after construction.
            set { this.label.Value = value; }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <value>The properties.</value>
        public DgmlPropertyValueCollection Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Gets the graph.
        /// </summary>
        /// <value>The graph.</value>
        internal DgmlDirectedGraph Graph
        {
            get { return this.graph; }
        }
    }
}
