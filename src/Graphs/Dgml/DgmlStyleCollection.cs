namespace FendaVia.Renrivan.Graphs.Dgml
{
    /// <summary>
    /// The styles of a graph.
    /// </summary>
    public sealed class DgmlStyleCollection : DgmlCollectionBase<DgmlStyle>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlStyleCollection"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlStyleCollection(DgmlDirectedGraph graph)
            : base(graph)
        {
        }

        /// <summary>
        /// Adds a style applying its setters to the targets that match the condition.
        /// </summary>
        /// <param name="targetType">The type of the styled objects.</param>
        /// <param name="condition">The condition expression.</param>
        public DgmlStyle Add(DgmlStyleTargetType targetType, string condition)
        {
            ValidationHelper.IsDefined(targetType, "targetType");
            ValidationHelper.IsNotNullOrWhiteSpace(condition, "condition");

            var result = new DgmlStyle(this.Graph, targetType, condition);
            this.Add(result);

            return result;
        }
    }

    /// <summary>
    /// A style: the setters applied to the nodes, links or graph that match its condition.
    /// </summary>
    public sealed class DgmlStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlStyle"/> class.
        /// </summary>
        internal DgmlStyle(DgmlDirectedGraph graph, DgmlStyleTargetType targetType, string condition)
        {
            this.TargetType = targetType;
            this.Condition = condition;
            this.Setters = new DgmlPropertyValueCollection(graph);
        }

        /// <summary>
        /// Gets the type of the styled objects.
        /// </summary>
        public DgmlStyleTargetType TargetType { get; }

        /// <summary>
        /// Gets the condition expression.
        /// </summary>
        public string Condition { get; }

        /// <summary>
        /// Gets the setters: the values given to the properties of the matching objects.
        /// </summary>
        public DgmlPropertyValueCollection Setters { get; }
    }
}
