namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;

    /// <summary>
    /// Summary description for DgmlProperty.
    /// </summary>
    public sealed class DgmlProperty : IDgmlIdentifiableObject
    {
        /// <summary>
        /// The graph
        /// </summary>
        private readonly DgmlDirectedGraph graph;
        /// <summary>
        /// The identifier
        /// </summary>
        private readonly string id;
        /// <summary>
        /// The data type
        /// </summary>
        private readonly Type dataType;
        /// <summary>
        /// The label
        /// </summary>
        private readonly string label;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlProperty"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="id">The id.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="label">The label.</param>
        internal DgmlProperty(DgmlDirectedGraph graph, string id, Type dataType, string label)
        {
            // Id, data type and label are all required and fixed after construction.
            ValidationHelper.IsNotNull(graph, "graph");
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNull(dataType, "dataType");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            this.graph = graph;
            this.id = id;
            // For Group this is the DgmlGroup enum type, even though node values are stored as
            // strings.
            this.dataType = dataType;
            this.label = label;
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
        /// Gets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public Type DataType
        {
            get { return this.dataType; }
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return this.label; }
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
