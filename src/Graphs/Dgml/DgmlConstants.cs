using System.Xml.Linq;

namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System.Xml.Linq;

    /// <summary>
    /// Summary description for DgmlConstants.
    /// </summary>
    internal static class DgmlConstants
    {
        /// <summary>
        /// The namespace
        /// </summary>
        public const string Namespace = "http://schemas.microsoft.com/vs/2009/dgml";

        /// <summary>
        /// The directed graph element
        /// </summary>
        private static readonly XName directedGraphElement = XName.Get("DirectedGraph", Namespace);
        /// <summary>
        /// The node element
        /// </summary>
        private static readonly XName nodeElement = XName.Get("Node", Namespace);
        /// <summary>
        /// The nodes element
        /// </summary>
        private static readonly XName nodesElement = XName.Get("Nodes", Namespace);
        /// <summary>
        /// The link element
        /// </summary>
        private static readonly XName linkElement = XName.Get("Link", Namespace);
        /// <summary>
        /// The links element
        /// </summary>
        private static readonly XName linksElement = XName.Get("Links", Namespace);
        /// <summary>
        /// The category element
        /// </summary>
        private static readonly XName categoryElement = XName.Get("Category", Namespace);
        /// <summary>
        /// The categories element
        /// </summary>
        private static readonly XName categoriesElement = XName.Get("Categories", Namespace);
        /// <summary>
        /// The property element
        /// </summary>
        private static readonly XName propertyElement = XName.Get("Property", Namespace);
        /// <summary>
        /// The properties element
        /// </summary>
        private static readonly XName propertiesElement = XName.Get("Properties", Namespace);
        /// <summary>
        /// The style element
        /// </summary>
        private static readonly XName styleElement = XName.Get("Style", Namespace);
        /// <summary>
        /// The styles element
        /// </summary>
        private static readonly XName stylesElement = XName.Get("Styles", Namespace);
        /// <summary>
        /// The condition element
        /// </summary>
        private static readonly XName conditionElement = XName.Get("Condition", Namespace);
        /// <summary>
        /// The setter element
        /// </summary>
        private static readonly XName setterElement = XName.Get("Setter", Namespace);
        /// <summary>
        /// The id attribute
        /// </summary>
        private static readonly XName idAttribute = XName.Get("Id");
        /// <summary>
        /// The label attribute
        /// </summary>
        private static readonly XName labelAttribute = XName.Get("Label");
        /// <summary>
        /// The category attribute
        /// </summary>
        private static readonly XName categoryAttribute = XName.Get("Category");
        /// <summary>
        /// The source attribute
        /// </summary>
        private static readonly XName sourceAttribute = XName.Get("Source");
        /// <summary>
        /// The target attribute
        /// </summary>
        private static readonly XName targetAttribute = XName.Get("Target");
        /// <summary>
        /// The index attribute
        /// </summary>
        private static readonly XName indexAttribute = XName.Get("Index");
        /// <summary>
        /// The data type attribute
        /// </summary>
        private static readonly XName dataTypeAttribute = XName.Get("DataType");
        /// <summary>
        /// The target type attribute
        /// </summary>
        private static readonly XName targetTypeAttribute = XName.Get("TargetType");
        /// <summary>
        /// The expression attribute
        /// </summary>
        private static readonly XName expressionAttribute = XName.Get("Expression");
        /// <summary>
        /// The property attribute
        /// </summary>
        private static readonly XName propertyAttribute = XName.Get("Property");
        /// <summary>
        /// The value attribute
        /// </summary>
        private static readonly XName valueAttribute = XName.Get("Value");

        /// <summary>
        /// Gets the directed graph element.
        /// </summary>
        /// <value>The directed graph element.</value>
        public static XName DirectedGraphElement
        {
            // Elements are in the DGML namespace, while the attribute names below carry no
            // namespace.
            get { return directedGraphElement; }
        }

        /// <summary>
        /// Gets the node element.
        /// </summary>
        /// <value>The node element.</value>
        public static XName NodeElement
        {
            get { return nodeElement; }
        }

        /// <summary>
        /// Gets the nodes element.
        /// </summary>
        /// <value>The nodes element.</value>
        public static XName NodesElement
        {
            get { return nodesElement; }
        }

        /// <summary>
        /// Gets the link element.
        /// </summary>
        /// <value>The link element.</value>
        public static XName LinkElement
        {
            get { return linkElement; }
        }

        /// <summary>
        /// Gets the links element.
        /// </summary>
        /// <value>The links element.</value>
        public static XName LinksElement
        {
            get { return linksElement; }
        }

        /// <summary>
        /// Gets the category element.
        /// </summary>
        /// <value>The category element.</value>
        public static XName CategoryElement
        {
            get { return categoryElement; }
        }

        /// <summary>
        /// Gets the categories element.
        /// </summary>
        /// <value>The categories element.</value>
        public static XName CategoriesElement
        {
            get { return categoriesElement; }
        }

        /// <summary>
        /// Gets the property element.
        /// </summary>
        /// <value>The property element.</value>
        public static XName PropertyElement
        {
            get { return propertyElement; }
        }

        /// <summary>
        /// Gets the properties element.
        /// </summary>
        /// <value>The properties element.</value>
        public static XName PropertiesElement
        {
            get { return propertiesElement; }
        }

        /// <summary>
        /// Gets the style element.
        /// </summary>
        /// <value>The style element.</value>
        public static XName StyleElement
        {
            get { return styleElement; }
        }

        /// <summary>
        /// Gets the styles element.
        /// </summary>
        /// <value>The styles element.</value>
        public static XName StylesElement
        {
            get { return stylesElement; }
        }

        /// <summary>
        /// Gets the condition element.
        /// </summary>
        /// <value>The condition element.</value>
        public static XName ConditionElement
        {
            get { return conditionElement; }
        }

        /// <summary>
        /// Gets the setter element.
        /// </summary>
        /// <value>The setter element.</value>
        public static XName SetterElement
        {
            get { return setterElement; }
        }

        /// <summary>
        /// Gets the id attribute.
        /// </summary>
        /// <value>The id attribute.</value>
        public static XName IdAttribute
        {
            // Attributes use unqualified names, so they are written without a prefix on DGML
            // elements.
            get { return idAttribute; }
        }

        /// <summary>
        /// Gets the label attribute.
        /// </summary>
        /// <value>The label attribute.</value>
        public static XName LabelAttribute
        {
            get { return labelAttribute; }
        }
        /// <summary>
        /// Gets the category attribute.
        /// </summary>
        /// <value>The category attribute.</value>
        public static XName CategoryAttribute
        {
            get { return categoryAttribute; }
        }

        /// <summary>
        /// Gets the source attribute.
        /// </summary>
        /// <value>The source attribute.</value>
        public static XName SourceAttribute
        {
            get { return sourceAttribute; }
        }

        /// <summary>
        /// Gets the target attribute.
        /// </summary>
        /// <value>The target attribute.</value>
        public static XName TargetAttribute
        {
            get { return targetAttribute; }
        }

        /// <summary>
        /// Gets the index attribute.
        /// </summary>
        /// <value>The index attribute.</value>
        public static XName IndexAttribute
        {
            get { return indexAttribute; }
        }

        /// <summary>
        /// Gets the data type attribute.
        /// </summary>
        /// <value>The data type attribute.</value>
        public static XName DataTypeAttribute
        {
            get { return dataTypeAttribute; }
        }

        /// <summary>
        /// Gets the target type attribute.
        /// </summary>
        /// <value>The target type attribute.</value>
        public static XName TargetTypeAttribute
        {
            get { return targetTypeAttribute; }
        }

        /// <summary>
        /// Gets the expression attribute.
        /// </summary>
        /// <value>The expression attribute.</value>
        public static XName ExpressionAttribute
        {
            get { return expressionAttribute; }
        }

        /// <summary>
        /// Gets the property attribute.
        /// </summary>
        /// <value>The property attribute.</value>
        public static XName PropertyAttribute
        {
            get { return propertyAttribute; }
        }

        /// <summary>
        /// Gets the value attribute.
        /// </summary>
        /// <value>The value attribute.</value>
        public static XName ValueAttribute
        {
            get { return valueAttribute; }
        }
    }
}
