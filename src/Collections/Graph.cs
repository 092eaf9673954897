using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// A directed graph whose nodes and edges carry values.
	/// </summary>
	/// <typeparam name="TNodeValue">The type of the value of nodes.</typeparam>
	/// <typeparam name="TEdgeValue">The type of the value of edges.</typeparam>
	public sealed class Graph<TNodeValue, TEdgeValue> : IReadOnlyGraph<TNodeValue, TEdgeValue>
	{
		private readonly List<Node<TNodeValue, TEdgeValue>> nodes;

		public Graph()
		{
			this.nodes = new List<Node<TNodeValue, TEdgeValue>>();
			this.Nodes = new ReadOnlyCollection<Node<TNodeValue, TEdgeValue>>(this.nodes);
		}

		/// <inheritdoc />
		public ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> Nodes { get; }

		/// <summary>
		/// Adds a node holding the value.
		/// </summary>
		/// <returns>The new node.</returns>
		public Node<TNodeValue, TEdgeValue> AddNode(TNodeValue value)
		{
			var node = new Node<TNodeValue, TEdgeValue>(value);
			this.nodes.Add(node);
			return node;
		}

		/// <summary>
		/// Adds an edge from <paramref name="predecessor"/> to <paramref name="successor"/>, two nodes of this graph.
		/// </summary>
		/// <returns>The new edge.</returns>
		public Edge<TNodeValue, TEdgeValue> AddEdge(Node<TNodeValue, TEdgeValue> predecessor, Node<TNodeValue, TEdgeValue> successor, TEdgeValue value)
		{
			ValidationHelper.IsNotNull(predecessor, nameof(predecessor));
			ValidationHelper.IsNotNull(successor, nameof(successor));
			ValidationHelper.IsTrue<ArgumentException>(this.nodes.Contains(predecessor) && this.nodes.Contains(successor));

			var edge = new Edge<TNodeValue, TEdgeValue>(predecessor, successor, value);
			predecessor.AddSuccessor(edge);
			successor.AddPredecessor(edge);
			return edge;
		}
	}
}
