/*
 * Exposes a graph's nodes, typed by node and edge values, read-only.
 */
using System.Collections.ObjectModel;

namespace FendaVia.Renrivan.Collections
{
	public interface IReadOnlyGraph<TNodeValue, TEdgeValue>
	{
		ReadOnlyCollection<Node<TNodeValue, TEdgeValue>> Nodes { get; }
	}
}
