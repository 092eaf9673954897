/*
 * Contract for DGML objects that expose a string identifier through Id.
 */
namespace FendaVia.Renrivan.Graphs.Dgml
{
	public interface IDgmlIdentifiableObject
	{
		string Id { get; }
	}
}
