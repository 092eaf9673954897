/*
 * Reads a JSON object into a string-keyed dictionary chosen by a subclass, turning each value into
 * a plain .NET object, and writes one back through the serializer's dictionary handling. Read
 * walks the property names and hands each value to ExtractValue. ExtractValue recurses through
 * Read for nested objects and through itself for arrays, so each nested object becomes a new T and
 * each array a List<object>.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FendaVia.Renrivan.Json
{
    public abstract class DictionaryStringObjectJsonConverterBase<T> : JsonConverter<T> where T : IDictionary<string, object>
    {
        protected abstract T CreateDictionary();

        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Nested calls from ExtractValue also arrive positioned on StartObject.
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException($"JsonTokenType was of type {reader.TokenType}, only objects are supported");
            }

            var dictionary = CreateDictionary();
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return dictionary;
                }

                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                    throw new JsonException("JsonTokenType was not PropertyName");
                }
                var propertyName = reader.GetString();
                // Empty and whitespace-only names are rejected, not only null.
                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    throw new JsonException("Failed to get property name");
                }

                // Moves from the property name onto its value token before extraction.
                reader.Read();
                dictionary.Add(propertyName, ExtractValue(ref reader, options));
            }
            
            return dictionary;
        }

        public override void Write(
            Utf8JsonWriter writer,
            T value,
            JsonSerializerOptions options) =>
            JsonSerializer.Serialize<IDictionary<string, object>>(writer, value, options);
        
        private object ExtractValue(ref Utf8JsonReader reader, JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.String:
                    return reader.GetString();
                    
                case JsonTokenType.False:
                    return false;
                        
                case JsonTokenType.True:
                    return true;
                        
                case JsonTokenType.Null:
                    return null;
                        
                case JsonTokenType.Number:
                    // Integers that fit a long come back as long. Others, such as 1.5, 3.0 or
                    // 1e30, fall back to double.
                    if (reader.TryGetInt64(out var longValue))
                    {
                        return longValue;
                    }
                        
                    return reader.GetDouble();
                        
                case JsonTokenType.StartObject:
                    // Passing null as the type is harmless because Read never looks at
                    // typeToConvert.
                    return Read(ref reader, null, options);
                        
                case JsonTokenType.StartArray:
                    var list = new List<object>();
                    // Each Read steps onto the next element. ExtractValue leaves the reader on a
                    // nested value's last token, so the loop stays aligned.
                    while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                    {
                        list.Add(ExtractValue(ref reader, options));
                    }

                    return list;

                default:
                    throw new JsonException($"'{reader.TokenType}' is not supported");
            }
        }
    }
}
