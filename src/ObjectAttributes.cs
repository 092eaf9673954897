/*
 * Attribute bag whose AddAttribute also accepts arbitrary non-null objects, serialized through its
 * own JSON converter.
 */
using System.Text.Json.Serialization;
using FendaVia.Renrivan.Json;

namespace FendaVia.Renrivan;

[JsonConverter(typeof(ObjectAttributesJsonConverter))]
public class ObjectAttributes : SimpleAttributes
{
	public void AddAttribute(string name, object value)
	{
		ValidationHelper.IsNotNullOrWhiteSpace(name);
		ValidationHelper.IsNotNull(value);
		Add(name, value);
	}
}
