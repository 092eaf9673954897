namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;
    using System.Linq;

    /// <summary>
    /// The property values of a node, a link, a category or a style: one value per property.
    /// </summary>
    public sealed class DgmlPropertyValueCollection : DgmlCollectionBase<DgmlPropertyValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlPropertyValueCollection"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlPropertyValueCollection(DgmlDirectedGraph graph)
            : base(graph)
        {
        }

        /// <summary>
        /// Adds a value for the specified property.
        /// </summary>
        /// <param name="property">The property, which has no value yet in this collection.</param>
        /// <param name="value">The value, which may be null.</param>
        public DgmlPropertyValue Add(DgmlProperty property, string value)
        {
            ValidationHelper.IsNotNull(property, "property");

            if (this.Any(e => e.Property == property))
                throw new InvalidOperationException(StringHelper.FormatCurrentCulture(
                    DgmlResources.ObjectIdAlreadyExists, nameof(DgmlPropertyValue), property.Id));

            var result = new DgmlPropertyValue(property, value);
            this.Add(result);

            return result;
        }
    }
}
