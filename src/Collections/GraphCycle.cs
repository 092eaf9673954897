using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Represents a ordered collection of <see cref="Node{TNodeValue, TEdgeValue}"/>s.
	/// </summary>
	/// <typeparam name="TNodeValue">
	/// #The type of the nodes values.
	/// </typeparam>
	/// <typeparam name="TEdgeValue">
	/// #The type of the edges values.
	/// </typeparam>
	public sealed class GraphCycle<TNodeValue, TEdgeValue>
	{
		private readonly ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> nodes;

		/// <summary>
		/// Nodes are copied into an array, so the cycle stays fixed while the caller keeps pushing
		/// and popping the stack it was built from.
		/// </summary>
		internal GraphCycle(IEnumerable<Node<TNodeValue, TEdgeValue>> nodes)
		{
			ValidationHelper.IsNotNull(nodes, "nodes");
			this.nodes = new ReadOnlyCollection<Node<TNodeValue, TEdgeValue>>(nodes.ToArray());
		}

		/// <summary>
		/// #Gets the nodes of this cycle.
		/// </summary>
		/// <value>
		/// #A collection of nodes.
		/// </value>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = Any.CaFinalReason)]
		public ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> Nodes
		{
			get { return this.nodes; }
		}
	}
}
