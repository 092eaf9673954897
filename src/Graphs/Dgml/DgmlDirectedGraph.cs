namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System.Xml;

    /// <summary>
    /// Represents a directed graph using a flexible extensible markup model.
    /// </summary>
    public sealed class DgmlDirectedGraph
    {
        /// <summary>
        /// The nodes
        /// </summary>
        private readonly DgmlNodeCollection nodes;
        /// <summary>
        /// The links
        /// </summary>
        private readonly DgmlLinkCollection links;
        /// <summary>
        /// The categories
        /// </summary>
        private readonly DgmlCategoryCollection categories;
        /// <summary>
        /// The properties
        /// </summary>
        private readonly DgmlPropertyCollection properties;
        /// <summary>
        /// The styles
        /// </summary>
        private readonly DgmlStyleCollection styles;

        /// <summary>
        /// The label property
        /// </summary>
        private readonly DgmlProperty labelProperty;
        /// <summary>
        /// The group property
        /// </summary>
        private readonly DgmlProperty groupProperty;
        /// <summary>
        /// The contains category
        /// </summary>
        private readonly DgmlCategory containsCategory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlDirectedGraph"/> class.
        /// </summary>
        public DgmlDirectedGraph()
        {
            // Every collection is created before the built-in entries are added, because adding a
            // category or property goes through these collections.
            this.nodes = new DgmlNodeCollection(this);
            this.links = new DgmlLinkCollection(this);
            this.categories = new DgmlCategoryCollection(this);
            this.properties = new DgmlPropertyCollection(this);
            this.styles = new DgmlStyleCollection(this);

            // Label must be registered before any category, node or link is created, because each
            // one adds a value for this property in its constructor.
            this.labelProperty = this.Properties.Add("Label", typeof(string), "Label");
            // Group is stored as text and holds DgmlGroup enum names.
            this.groupProperty = this.Properties.Add("Group", typeof(DgmlGroup), "Group");
            // Built-in category that AddChild puts on parent-to-child links. Its label equals its
            // id.
            this.containsCategory = this.Categories.Add("Contains");
        }

        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <value>The nodes.</value>
        public DgmlNodeCollection Nodes
        {
            get { return this.nodes; }
        }

        /// <summary>
        /// Gets the links.
        /// </summary>
        /// <value>The links.</value>
        public DgmlLinkCollection Links
        {
            get { return this.links; }
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public DgmlCategoryCollection Categories
        {
            get { return this.categories; }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <value>The properties.</value>
        public DgmlPropertyCollection Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Gets the styles.
        /// </summary>
        /// <value>The styles.</value>
        public DgmlStyleCollection Styles
        {
            get { return this.styles; }
        }

        /// <summary>
        /// Gets the label property.
        /// </summary>
        /// <value>The label property.</value>
        public DgmlProperty LabelProperty
        {
            get { return this.labelProperty; }
        }

        /// <summary>
        /// Gets the group property.
        /// </summary>
        /// <value>The group property.</value>
        public DgmlProperty GroupProperty
        {
            get { return this.groupProperty; }
        }

        /// <summary>
        /// Gets the contains category.
        /// </summary>
        /// <value>The contains category.</value>
        public DgmlCategory ContainsCategory
        {
            get { return this.containsCategory; }
        }

        /// <summary>
        /// Writes the graph as a DGML document.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteTo(XmlWriter writer)
        {
            ValidationHelper.IsNotNull(writer, "writer");

            writer.WriteStartElement(DgmlConstants.DirectedGraphElement);

            writer.WriteStartElement(DgmlConstants.NodesElement);
            foreach (var node in this.nodes)
            {
                writer.WriteStartElement(DgmlConstants.NodeElement);
                writer.WriteAttributeString(DgmlConstants.IdAttribute, node.Id);
                WriteCategoryAndValues(writer, node.Category, node.Properties);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(DgmlConstants.LinksElement);
            foreach (var link in this.links)
            {
                writer.WriteStartElement(DgmlConstants.LinkElement);
                writer.WriteAttributeString(DgmlConstants.SourceAttribute, link.Source.Id);
                writer.WriteAttributeString(DgmlConstants.TargetAttribute, link.Target.Id);
                WriteCategoryAndValues(writer, link.Category, link.Properties);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(DgmlConstants.CategoriesElement);
            foreach (var category in this.categories)
            {
                writer.WriteStartElement(DgmlConstants.CategoryElement);
                writer.WriteAttributeString(DgmlConstants.IdAttribute, category.Id);
                WriteCategoryAndValues(writer, null, category.Properties);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(DgmlConstants.PropertiesElement);
            foreach (var property in this.properties)
            {
                writer.WriteStartElement(DgmlConstants.PropertyElement);
                writer.WriteAttributeString(DgmlConstants.IdAttribute, property.Id);
                writer.WriteAttributeString(DgmlConstants.DataTypeAttribute, property.DataType.FullName);
                writer.WriteAttributeString(DgmlConstants.LabelAttribute, property.Label);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement(DgmlConstants.StylesElement);
            foreach (var style in this.styles)
            {
                writer.WriteStartElement(DgmlConstants.StyleElement);
                writer.WriteAttributeString(DgmlConstants.TargetTypeAttribute, style.TargetType.ToString());
                writer.WriteStartElement(DgmlConstants.ConditionElement);
                writer.WriteAttributeString(DgmlConstants.ExpressionAttribute, style.Condition);
                writer.WriteEndElement();
                foreach (var setter in style.Setters)
                {
                    writer.WriteStartElement(DgmlConstants.SetterElement);
                    writer.WriteAttributeString(DgmlConstants.PropertyAttribute, setter.Property.Id);
                    writer.WriteAttributeString(DgmlConstants.ValueAttribute, setter.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the category, if any, and the values that are set, as attributes named by their property's id.
        /// </summary>
        private static void WriteCategoryAndValues(XmlWriter writer, DgmlCategory category, DgmlPropertyValueCollection values)
        {
            if (category != null)
                writer.WriteAttributeString(DgmlConstants.CategoryAttribute, category.Id);

            foreach (var value in values)
            {
                if (value.Value != null)
                    writer.WriteAttributeString(value.Property.Id, value.Value);
            }
        }
    }
}
