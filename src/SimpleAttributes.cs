/*
 * Attribute bag that limits added values to value types and non-null strings. Add throws on a
 * duplicate name.
 */
using System.Text.Json.Serialization;
using FendaVia.Renrivan.Json;

namespace FendaVia.Renrivan;

[JsonConverter(typeof(SimpleAttributesJsonConverter))]
public class SimpleAttributes : Attributes
{
	public void AddAttribute<T>(string name, T value) where T : struct
	{
		ValidationHelper.IsNotNullOrWhiteSpace(name);
		Add(name, value);
	}

	public void AddAttribute(string name, string value)
	{
		ValidationHelper.IsNotNullOrWhiteSpace(name);
		ValidationHelper.IsNotNull(value);
		Add(name, value);
	}
}
