using System;

namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;

    /// <summary>
    /// Summary description for DgmlPropertyCollection.
    /// </summary>
    public sealed class DgmlPropertyCollection 
        : DgmlIdentifiableObjectCollectionBase<DgmlProperty>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlPropertyCollection"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlPropertyCollection(DgmlDirectedGraph graph)
            : base(graph)
        {
            ValidationHelper.IsNotNull(graph, "graph");
        }

        /// <summary>
        /// Adds the specified ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="label">The label.</param>
        /// <returns>DgmlProperty.</returns>
        public DgmlProperty Add(string id, Type dataType, string label)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNull(dataType, "dataType");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            // A duplicate id throws, including the built-in "Label" and "Group" ids.
            var property = new DgmlProperty(this.Graph, id, dataType, label);
            this.Add(property);

            return property;
        }
    }
}
