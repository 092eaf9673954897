namespace FendaVia.Renrivan.Graphs.Dgml
{
    /// <summary>
    /// The value of a <see cref="DgmlProperty"/> on a node, a link, a category or a style.
    /// </summary>
    public sealed class DgmlPropertyValue
    {
        /// <summary>
        /// The property
        /// </summary>
        private readonly DgmlProperty property;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlPropertyValue"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value, which may be null.</param>
        internal DgmlPropertyValue(DgmlProperty property, string value)
        {
            ValidationHelper.IsNotNull(property, "property");

            this.property = property;
            this.Value = value;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public DgmlProperty Property
        {
            get { return this.property; }
        }

        /// <summary>
        /// Gets or sets the value; null when it is not set.
        /// </summary>
        public string Value { get; set; }
    }
}
