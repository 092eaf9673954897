using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Represents a node (vertex) of an <see cref="IGraph{TNodeValue, TEdgeValue}"/>.
	/// </summary>
	/// <typeparam name="TNodeValue">
	/// #The type of the value of nodes.
	/// </typeparam>
	/// <typeparam name="TEdgeValue">
	/// #The type of the value of edges.
	/// </typeparam>
	public sealed class Node<TNodeValue, TEdgeValue>
	{
		private readonly TNodeValue value;
		/// <summary>
		/// Each mutable list is paired with a ReadOnlyCollection wrapping the same list. Edges
		/// added later therefore show up in the public views without copying.
		/// </summary>
		private readonly IList<Node<TNodeValue, TEdgeValue>> predecessorsList;
		private readonly ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> predecessors;
		private readonly IList<Edge<TNodeValue, TEdgeValue>> predecessorEdgesList;
		private readonly ReadOnlyCollection<Edge<TNodeValue, TEdgeValue>> predecessorEdges;

		private readonly IList<Node<TNodeValue, TEdgeValue>> successorsList;
		private readonly ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> successors;
		private readonly IList<Edge<TNodeValue, TEdgeValue>> successorEdgesList;
		private readonly ReadOnlyCollection<Edge<TNodeValue, TEdgeValue>> successorEdges;

		/// <summary>
		/// Internal: nodes are created and linked only within this assembly.
		/// </summary>
		internal Node(TNodeValue value)
		{
			this.value = value;
			this.predecessorsList = new List<Node<TNodeValue, TEdgeValue>>();
			this.predecessors = new ReadOnlyCollection<Node<TNodeValue, TEdgeValue>>(this.predecessorsList);
			this.predecessorEdgesList = new List<Edge<TNodeValue, TEdgeValue>>();
			this.predecessorEdges = new ReadOnlyCollection<Edge<TNodeValue, TEdgeValue>>(this.predecessorEdgesList);

			this.successorsList = new List<Node<TNodeValue, TEdgeValue>>();
			this.successors = new ReadOnlyCollection<Node<TNodeValue, TEdgeValue>>(this.successorsList);
			this.successorEdgesList = new List<Edge<TNodeValue, TEdgeValue>>();
			this.successorEdges = new ReadOnlyCollection<Edge<TNodeValue, TEdgeValue>>(this.successorEdgesList);
		}

		/// <summary>
		/// #Gets the predecessors of this node.
		/// </summary>
		/// <value>
		/// #A collection of predecessors.
		/// </value>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = Any.CaFinalReason)]
		public ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> Predecessors
		{
			get { return this.predecessors; }
		}

		/// <summary>
		/// #Gets the predecessing edges of this node.
		/// </summary>
		/// <value>
		/// #A list of <see cref="Edge{TNodeValue, TEdgeValue}"/>.
		/// </value>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = Any.CaFinalReason)]
		public ReadOnlyCollection<Edge<TNodeValue, TEdgeValue>> PredecessorEdges
		{
			get { return this.predecessorEdges; }
		}

		/// <summary>
		/// #Gets the successors of this node.
		/// </summary>
		/// <value>
		/// #A collection of successors.
		/// </value>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = Any.CaFinalReason)]
		public ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> Successors
		{
			get { return this.successors; }
		}

		/// <summary>
		/// #Gets the succeeding edges of this node.
		/// </summary>
		/// <value>
		/// #A list of <see cref="Edge{TNodeValue, TEdgeValue}"/>.
		/// </value>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = Any.CaFinalReason)]
		public ReadOnlyCollection<Edge<TNodeValue, TEdgeValue>> SuccessorEdges
		{
			get { return this.successorEdges; }
		}

		/// <summary>
		/// #Gets the value of this instance.
		/// </summary>
		/// <value>
		/// #A <see cref="TNodeValue"/> instance.
		/// </value>
		public TNodeValue Value
		{
			get { return this.value; }
		}

		/// <summary>
		/// #Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// #A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return StringHelper.ToString(this.Value);
		}

		/// <summary>
		/// Keeps SuccessorEdges and Successors in step: Successors[i] is
		/// SuccessorEdges[i].Successor. Adding the same edge twice adds the node twice.
		/// </summary>
		internal void AddSuccessor(Edge<TNodeValue, TEdgeValue> edge)
		{
			ValidationHelper.IsNotNull(edge, "edge");
			this.successorEdgesList.Add(edge);
			this.successorsList.Add(edge.Successor);
		}

		/// <summary>
		/// Same pairing for predecessors: Predecessors[i] is PredecessorEdges[i].Predecessor.
		/// </summary>
		internal void AddPredecessor(Edge<TNodeValue, TEdgeValue> edge)
		{
			ValidationHelper.IsNotNull(edge, "edge");
			this.predecessorEdgesList.Add(edge);
			this.predecessorsList.Add(edge.Predecessor);
		}
	}
}
