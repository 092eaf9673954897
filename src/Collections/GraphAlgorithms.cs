using System;
using System.Collections.Generic;
using System.Linq;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Provides methods to execute some algorithms on an <see cref="IReadOnlyGraph{TNodeValue, TEdgeValue}"/>.
	/// </summary>
	public static class GraphAlgorithms
	{
		/// <summary>
		/// #Finds the cycles in the specified graph.
		/// </summary>
		/// <typeparam name="TNodeValue">
		/// #The type of the graph's node values.
		/// </typeparam>
		/// <typeparam name="TEdgeValue">
		/// #The type of the graph's edge values.
		/// </typeparam>
		/// <param name="graph">
		/// #The graph to analyze.
		/// </param>
		/// <returns>
		/// #The array of cycles or an empty array if no cycle is found.
		/// </returns>
		public static IReadOnlyList<GraphCycle<TNodeValue, TEdgeValue>> FindCycles<TNodeValue, TEdgeValue>(IReadOnlyGraph<TNodeValue, TEdgeValue> graph)
		{
			ValidationHelper.IsNotNull(graph, "graph");
			// FindCyclesInternal is lazy and shares one path stack. ToArray runs the whole search
			// once, so the returned cycles are fixed.
			return FindCyclesInternal(graph).ToArray();
		}

		/// <summary>
		/// #Gets the exploration steps of the specified graph.
		/// </summary>
		/// <typeparam name="TNodeValue">
		/// #The type of the graph's node values.
		/// </typeparam>
		/// <typeparam name="TEdgeValue">
		/// #The type of the graph's edge values.
		/// </typeparam>
		/// <param name="graph">
		/// #The graph to explore.
		/// </param>
		/// <returns>
		/// #The array of exploration steps.
		/// </returns>
		/// <exception cref="InvalidOperationException">
		/// #The specified graph contains cycles.
		/// </exception>
		/// <remarks>
		/// #For example, the exploration steps of the graph:<br/>
		/// #1 -> 2, 1 -> 3, 2 -> 4, 3 -> 4, 4 -> 5<br/>
		/// #are:<br/>
		/// #Step 1: 1<br/>
		/// #Step 2: 2, 3<br/>
		/// #Step 3: 4<br/>
		/// #Step 4: 5<br/>
		/// </remarks>
		public static GraphExplorationStep<TNodeValue>[] GetExplorationSteps<TNodeValue, TEdgeValue>(IReadOnlyGraph<TNodeValue, TEdgeValue> graph)
		{
			ValidationHelper.IsNotNull(graph, "graph");

			// The search is lazy, so Any stops at the first cycle found. The step numbering below
			// needs an acyclic graph; with a cycle, the recursion in ExploreFollowingNodes would
			// not end.
			if (FindCyclesInternal(graph).Any())
				throw new InvalidOperationException(CommonResources.CycleFoundForExplorationStepAlgorithm);

			// In a finite acyclic graph every node can be reached from some node without
			// predecessors, so starting from these covers all nodes. These roots keep the default
			// step 0.
			IEnumerable<Node<TNodeValue, TEdgeValue>> nodesWithoutPredecessors = graph.Nodes.Where(node => node.Predecessors.Count == 0);
			IList<NodeStepNumber<TNodeValue, TEdgeValue>> nodeStepsNumber = new List<NodeStepNumber<TNodeValue, TEdgeValue>>();

			foreach (var node in nodesWithoutPredecessors)
			{
				var step = new NodeStepNumber<TNodeValue, TEdgeValue>(node);
				nodeStepsNumber.Add(step);
				ExploreFollowingNodes(step, nodeStepsNumber);
			}

			IList<GraphExplorationStep<TNodeValue>> explorationsSteps = new List<GraphExplorationStep<TNodeValue>>();
			// Groups are ordered by step number. Within a step, values keep the order in which
			// their nodes were first reached.
			foreach (IGrouping<int, TNodeValue> values in nodeStepsNumber.GroupBy(step => step.StepNumber, step => step.Node.Value).OrderBy(group => group.Key))
			{
				explorationsSteps.Add(new GraphExplorationStep<TNodeValue>(values));
			}
			return explorationsSteps.ToArray();
		}
		#region Méthodes privées
		private static IEnumerable<GraphCycle<TNodeValue, TEdgeValue>> FindCyclesInternal<TNodeValue, TEdgeValue>(IReadOnlyGraph<TNodeValue, TEdgeValue> graph)
		{
			var path = new Stack<Node<TNodeValue, TEdgeValue>>();
			// path holds the current chain of recursion. exploredNodes lets the search skip
			// nodes whose successors were already searched. Both are local to one call, so
			// stopping the enumeration early leaves no state behind.
			var exploredNodes = new HashSet<Node<TNodeValue, TEdgeValue>>();

			foreach (Node<TNodeValue, TEdgeValue> node in graph.Nodes)
			{
				if (exploredNodes.Contains(node))
					continue;

				foreach (var cycle in FindCycles(node, exploredNodes, path))
					yield return cycle;
			}
		}

		private static IEnumerable<GraphCycle<TNodeValue, TEdgeValue>> FindCycles<TNodeValue, TEdgeValue>(Node<TNodeValue, TEdgeValue> currentNode, HashSet<Node<TNodeValue, TEdgeValue>> exploredNodes, Stack<Node<TNodeValue, TEdgeValue>> path)
		{
			path.Push(currentNode);
			
			foreach (Node<TNodeValue, TEdgeValue> successor in currentNode.Successors)
			{
				// A successor already on the path closes a cycle of the nodes pushed since it and
				// itself. The GraphCycle constructor copies them, current node first, so later
				// pushes and pops don't alter it.
				if (path.Contains(successor))
				{
					yield return new GraphCycle<TNodeValue, TEdgeValue>(path.TakeWhile(node => node != successor).Append(successor));
				}
				else if (!exploredNodes.Contains(successor))
				{
					foreach (var cycle in FindCycles(successor, exploredNodes, path))
						yield return cycle;
				}
				
				// The successor is marked only after its subtree is searched, so no subtree is
				// searched twice.
				exploredNodes.Add(successor);
			}

			// Keeps the path equal to the recursion chain on return.
			path.Pop();
		}

		private static void ExploreFollowingNodes<TNodeValue, TEdgeValue>(NodeStepNumber<TNodeValue, TEdgeValue> currentNode, IList<NodeStepNumber<TNodeValue, TEdgeValue>> nodeStepsNumber)
		{
			int nextStepNumber = currentNode.StepNumber + 1;

			foreach (Node<TNodeValue, TEdgeValue> successor in currentNode.Node.Successors)
			{
				// Each node has at most one entry, since an entry is added only when none is
				// found.
				NodeStepNumber<TNodeValue, TEdgeValue> nodeStepNumber = nodeStepsNumber.SingleOrDefault(step => step.Node == successor);
				if (nodeStepNumber == null)
				{
					nodeStepNumber = new NodeStepNumber<TNodeValue, TEdgeValue>(successor);
					nodeStepNumber.StepNumber = nextStepNumber;
					nodeStepsNumber.Add(nodeStepNumber);
				}
				else
				{
					// A node's step is the longest path from any root, so it always lands after
					// all its predecessors. Example: 1->2, 1->3, 2->4, 3->4, 4->5 gives 1 at 0, 2
					// and 3 at 1, 4 at 2, and 5 at 3.
					nodeStepNumber.StepNumber = Math.Max(nodeStepNumber.StepNumber, nextStepNumber);
				}

				// Explores again even when the entry already exists, so a raised step reaches all
				// descendants. Every path from a root is walked.
				ExploreFollowingNodes(nodeStepNumber, nodeStepsNumber);
			}
		}
		#endregion

		#region Classes privées
		/// <summary>
		/// Step numbers start at 0 for nodes without predecessors.
		/// </summary>
		private sealed class NodeStepNumber<TNodeValue, TEdgeValue>
		{
			private readonly Node<TNodeValue, TEdgeValue> node;

			public NodeStepNumber(Node<TNodeValue, TEdgeValue> node)
			{
				ValidationHelper.IsNotNull(node, "node");
				this.node = node;
			}

			public int StepNumber { get; set; }

			public Node<TNodeValue, TEdgeValue> Node
			{
				get { return this.node; }
			}
		}
		#endregion
	}
}
