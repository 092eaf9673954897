/*
 * Reads and writes single T elements with binary streams, and supplies Zero.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FendaVia.Renrivan.Collections
{
	public interface IArrayElementBinarySerializer<T>
	{
		T Zero { get; }
		void Serialize(BinaryWriter writer, T element);
		T Deserialize(BinaryReader reader);
	}
}
