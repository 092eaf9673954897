namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// Represents an edge of a <see cref="Graph{TNodeValue, TEdgeValue}"/>, from its predecessor to its successor.
	/// </summary>
	/// <typeparam name="TNodeValue">The type of the value of nodes.</typeparam>
	/// <typeparam name="TEdgeValue">The type of the value of edges.</typeparam>
	public sealed class Edge<TNodeValue, TEdgeValue>
	{
		internal Edge(Node<TNodeValue, TEdgeValue> predecessor, Node<TNodeValue, TEdgeValue> successor, TEdgeValue value)
		{
			this.Predecessor = predecessor;
			this.Successor = successor;
			this.Value = value;
		}

		/// <summary>
		/// Gets the node the edge starts from.
		/// </summary>
		public Node<TNodeValue, TEdgeValue> Predecessor { get; }

		/// <summary>
		/// Gets the node the edge leads to.
		/// </summary>
		public Node<TNodeValue, TEdgeValue> Successor { get; }

		/// <summary>
		/// Gets the value of the edge.
		/// </summary>
		public TEdgeValue Value { get; }
	}
}
