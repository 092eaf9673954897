namespace FendaVia.Renrivan.Graphs.Dgml
{
    using System;

    /// <summary>
    /// Summary description for DgmlLinkCollection.
    /// </summary>
    public sealed class DgmlLinkCollection
        : DgmlCollectionBase<DgmlLink>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DgmlLinkCollection"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        internal DgmlLinkCollection(DgmlDirectedGraph graph)
            : base(graph)
        {
            ValidationHelper.IsNotNull(graph, "graph");
        }

        /// <summary>
        /// Adds the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        public DgmlLink Add(DgmlNode source, DgmlNode target)
        {
            ValidationHelper.IsNotNull(source, "source");
            ValidationHelper.IsNotNull(target, "target");

            // These checks throw ArgumentException with the parameter name before the link is
            // created. Links are not keyed, so duplicate source and target pairs are allowed.
            if (source.Graph != this.Graph)
                throw new ArgumentException(DgmlResources.NodeDoesNotBelongGraph, "source");
            if (target.Graph != this.Graph)
                throw new ArgumentException(DgmlResources.NodeDoesNotBelongGraph, "target");

            var result = new DgmlLink(this.Graph, source, target);
            this.Add(result);

            return result;
        }
    }
}
