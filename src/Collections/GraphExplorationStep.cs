using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FendaVia.Renrivan.Collections
{
	/// <summary>
	/// #Represents an exploration step of a graph.
	/// </summary>
	/// <typeparam name="TNodeValue">
	/// #The type of the nodes values.
	/// </typeparam>
	/// <seealso cref="GraphAlgorithms.GetExplorationSteps{TNodeValue, TEdgeValue}"/>
	public sealed class GraphExplorationStep<TNodeValue>
	{
		private readonly ReadOnlyCollection<TNodeValue> values;

		internal GraphExplorationStep(IEnumerable<TNodeValue> values)
		{
			ValidationHelper.IsNotNull(values, "values");
			// Copying evaluates the grouping once. The step does not follow later changes to the
			// source.
			this.values = new ReadOnlyCollection<TNodeValue>(values.ToArray());
		}

		/// <summary>
		/// #Gets the node values that comprise this exploration step.
		/// </summary>
		/// <value>
		/// #A collection of node values.
		/// </value>
		public ReadOnlyCollection<TNodeValue> Values
		{
			get { return this.values; }
		}
	}
}
