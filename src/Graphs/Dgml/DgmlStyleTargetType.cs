/*
 * Kinds of DGML element a style can target: node, link or graph.
 */
namespace FendaVia.Renrivan.Graphs.Dgml
{
	public enum DgmlStyleTargetType
	{
		Node = 0, Link, Graph,
	}
}
