/*
 * Dictionary of named attribute values that adds type-checked lookup and a JSON converter.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using FendaVia.Renrivan.Json;

namespace FendaVia.Renrivan;

[JsonConverter(typeof(AttributesJsonConverter))]
public class Attributes : Dictionary<string, object>
{
	public TAttribute GetValue<TAttribute>(string name)
	{
		ValidationHelper.IsNotNullOrWhiteSpace(name, null);

		if (!this.ContainsKey(name))
		{
			throw new KeyNotFoundException("The attribute '" + name + " was not found");
		}

		object value = this[name];
		// A stored null fails this check, so it throws even when TAttribute is a reference type.
		if (!(value is TAttribute))
		{
			throw new InvalidOperationException($"The attribute '{name}' of type {value?.GetType()} cannot be cast to type '{typeof(TAttribute)}'");
		}

		return (TAttribute)value;
	}

	public bool HasAttribute(string name)
	{
		ValidationHelper.IsNotNullOrWhiteSpace(name);
		return this.ContainsKey(name);
	}
}
