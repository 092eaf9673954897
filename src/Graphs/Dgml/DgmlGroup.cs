/*
 * DGML group state, expanded or collapsed, with Expanded as zero.
 */
namespace FendaVia.Renrivan.Graphs.Dgml
{
	public enum DgmlGroup
	{
		Expanded = 0, Collapsed,
	}
}
