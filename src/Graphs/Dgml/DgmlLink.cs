namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.Contracts;

    /// <summary>
    /// Provides a link object between two <see cref="DgmlNode"/> objects.
    /// </summary>
    [DebuggerDisplay("Source = \"{Source.Label}\", Target = \"{Target.Label}\"")]
    public sealed class DgmlLink
    {
        /// <summary>
        /// The graph.
        /// </summary>
        private readonly DgmlDirectedGraph graph;
        /// <summary>
        /// The properties
        /// </summary>
        private readonly DgmlPropertyValueCollection properties;
        /// <summary>
        /// The source
        /// </summary>
        private readonly DgmlNode source;
        /// <summary>
        /// The target
        /// </summary>
        private readonly DgmlNode target;
        /// <summary>
        /// The label
        /// </summary>
        private readonly DgmlPropertyValue label;
        /// <summary>
        /// The category
        /// </summary>
        private DgmlCategory category;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlLink"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        internal DgmlLink(DgmlDirectedGraph graph, DgmlNode source, DgmlNode target)
        {
            ValidationHelper.IsNotNull(graph, "graph");
            ValidationHelper.IsNotNull(source, "source");
            ValidationHelper.IsNotNull(target, "target");
            // Both endpoints must belong to the same graph as the link.
            ContractReboot.Requires<ArgumentException>(source.Graph == graph);
            ContractReboot.Requires<ArgumentException>(target.Graph == graph);

            this.graph = graph;
            this.source = source;
            this.target = target;
            this.properties = new DgmlPropertyValueCollection(graph);
            // A link starts with a null label, so Label may return null.
            this.label = this.properties.Add(graph.LabelProperty, null);
        }

        /// <summary>
        /// Gets the source node source.
        /// </summary>
        /// <value>The source.</value>
        public DgmlNode Source
        {
            get { return this.source; }
        }

        /// <summary>
        /// Gets the target node target.
        /// </summary>
        /// <value>The target.</value>
        public DgmlNode Target
        {
            get { return this.target; }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        /// <exception cref="ArgumentException">
        /// The related category does not belong to the same DGML graph of
        /// the related link.
        /// </exception>
        public DgmlCategory Category
        {
            get { return this.category; }
            set
            {
                // Null clears the category. A category from another graph is rejected.
                if (value != null && value.Graph != this.graph)
                    throw new ArgumentException(DgmlResources.CategoryDoesNotBelongGraphOfLink, "value");

                this.category = value;
            }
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
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return this.label.Value; }
            // No validation, so null is allowed.
            set { this.label.Value = value; }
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
