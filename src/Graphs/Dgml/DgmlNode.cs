namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Summary description for DgmlNode.
    /// </summary>
    [DebuggerDisplay("Label = \"{Label}\", Children = {GetChildrenDebuggerDisplay()}")]
    public sealed class DgmlNode : IDgmlIdentifiableObject
    {
        /// <summary>
        /// The properties
        /// </summary>
        private readonly DgmlPropertyValueCollection properties;
        /// <summary>
        /// The graph
        /// </summary>
        private readonly DgmlDirectedGraph graph;
        /// <summary>
        /// The identifier
        /// </summary>
        private readonly string id;
        /// <summary>
        /// The label
        /// </summary>
        private readonly DgmlPropertyValue label;
        /// <summary>
        /// The group
        /// </summary>
        private readonly DgmlPropertyValue group;
        /// <summary>
        /// The category
        /// </summary>
        private DgmlCategory category;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlNode"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="id">The id.</param>
        /// <param name="label">The label.</param>
        internal DgmlNode(DgmlDirectedGraph graph, string id, string label)
        {
            ValidationHelper.IsNotNull(graph, "graph");
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            this.graph = graph;
            this.id = id;
            this.properties = new DgmlPropertyValueCollection(graph);
            // Every node carries Label and Group values from the moment it is created.
            this.label = this.Properties.Add(graph.LabelProperty, label);
            // A null Group means the node is not a group.
            this.group = this.Properties.Add(graph.GroupProperty, null);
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
            set
            {
                ValidationHelper.IsNotNullOrWhiteSpace(value, "value");
                this.label.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        /// <exception cref="System.ArgumentException">CategoryDoesNotBelongGraphOfNode</exception>
        public DgmlCategory Category
        {
            get { return this.category; }
            set
            {
                // Null clears the category. A category from another graph is rejected.
                if (value != null && value.Graph != this.graph)
                    throw new ArgumentException(DgmlResources.CategoryDoesNotBelongGraphOfNode, "value");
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
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        public DgmlGroup? Group
        {
            get
            {
                // Parsing needs the stored text to be a DgmlGroup name, as written by the setter.
                // Any other text throws.
                return this.group.Value == null
                           ? null
                           : (DgmlGroup)Enum.Parse(typeof(DgmlGroup), this.group.Value);
            }
            set
            {
                // Convert.ToString on the enum gives its name, for example "Expanded".
                this.group.Value = value == null
                                       ? null
                                       : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the graph.
        /// </summary>
        /// <value>The graph.</value>
        internal DgmlDirectedGraph Graph
        {
            get { return this.graph; }
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>DgmlNode.</returns>
        public DgmlNode AddChild(string id)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");

            return this.AddChild(id, id);
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="label">The label.</param>
        /// <returns>DgmlNode.</returns>
        public DgmlNode AddChild(string id, string label)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(id, "id");
            ValidationHelper.IsNotNullOrWhiteSpace(label, "label");

            // Throws if the id already exists, and in that case no link is added.
            var childNode = this.graph.Nodes.Add(id, label);
            // The containment link goes from this node to the child and is tagged with the graph's
            // Contains category.
            this.graph.Links.Add(this, childNode).Category = this.graph.ContainsCategory;
            // The parent becomes an expanded group whenever a child is added, which overwrites any
            // earlier Group value.
            this.Group = DgmlGroup.Expanded;

            return childNode;
        }
    }
}
