/*
 * Binds Attributes, SimpleAttributes and ObjectAttributes to the shared string-to-object JSON
 * converter. Each converter only supplies the empty instance the base class fills while reading.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FendaVia.Renrivan.Json
{
    public class AttributesJsonConverter : DictionaryStringObjectJsonConverterBase<Attributes>
    {
        /// <summary>
        /// Called for every JSON object read, nested ones included, so nested objects also become
        /// Attributes.
        /// </summary>
        protected override Attributes CreateDictionary()
        {
            return new Attributes();
        }
    }    
        
    public class SimpleAttributesJsonConverter : DictionaryStringObjectJsonConverterBase<SimpleAttributes>
    {
        protected override SimpleAttributes CreateDictionary()
        {
            return new SimpleAttributes();
        }
    }
        
    public class ObjectAttributesJsonConverter : DictionaryStringObjectJsonConverterBase<ObjectAttributes>
    {
        protected override ObjectAttributes CreateDictionary()
        {
            return new ObjectAttributes();
        }
    }    
}
