using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Helpers class for serialization scenario.
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>
        /// Uses the standard C# <see cref="DataContractSerializer"/> to serialize an instance of a type or any of its subtypes with its <see cref="KnownTypeAttribute">KnownType attributes</see>.
        /// </summary>
        /// <typeparam name="T">The type to serialize.</typeparam>
        /// <param name="instance">The instance to serialize.</param>
        /// <returns>A <see cref="String"/> instance that is the encoded representation of <paramref name="instance"/> using the <see cref="Encoding.UTF8" />. </returns>
        public static string SerializeWithDataContract<T>(T instance)
        {
            // The null check runs here because the overload below is reached with a null
            // known-type list, which the serializer treats as no extra types.
            ContractReboot.Requires<ArgumentNullException>(instance != null);
            return SerializeWithDataContract(instance, null);
        }

        /// <summary>
        /// Uses the standard C# <see cref="DataContractSerializer"/> to serialize an instance of a type or any of its subtypes with its <see cref="KnownTypeAttribute">KnownType attributes</see>.
        /// </summary>
        /// <typeparam name="T">The type to serialize.</typeparam>
        /// <param name="instance">The instance to serialize.</param>
        /// <param name="knownTypes">The set of types that may be present in the object graph.</param>
        /// <returns> A <see cref="String"/> instance that is the encoded representation of <paramref name="instance"/> using the <see cref="Encoding.UTF8" />. </returns>
        public static string SerializeWithDataContract<T>(T instance, IEnumerable<Type> knownTypes)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // The serializer is built for the declared type T, so a subtype instance serializes
            // only when it is listed in knownTypes or through KnownType attributes.
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), knownTypes);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                serializer.WriteObject(memoryStream, instance);
                // Rewinding is not required by ToArray, which always copies the whole buffer
                // whatever the position.
                memoryStream.Position = 0;
                // The serializer writes UTF-8 by default, so decoding with the same encoding gives
                // back the XML text unchanged.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Uses the standard C# <see cref="DataContractSerializer" /> to deserialize an instance from its XML representation.
        /// </summary>
        /// <typeparam name="T">The type to deserialize.</typeparam>
        /// <param name="xml">The XML representation of the instance to deserialize</param>
        /// <returns>The deserialized instance.</returns>
        public static T DeserializeWithDataContract<T>(string xml)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(xml, "xml");
            return DeserializeWithDataContract<T>(xml, null);
        }

        /// <summary>
        /// Uses the standard C# <see cref="DataContractSerializer" /> to deserialize an instance from its XML representation.
        /// </summary>
        /// <typeparam name="T">The type to deserialize.</typeparam>
        /// <param name="xml">The XML representation of the instance to deserialize</param>
        /// <param name="knownTypes">The set of types that may be present in the object graph.</param>
        /// <returns>The deserialized instance.</returns>
        public static T DeserializeWithDataContract<T>(string xml, IEnumerable<Type> knownTypes)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(xml, "xml");
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), knownTypes);
            // The XML is turned back into UTF-8 bytes, mirroring the encoding used when
            // serializing.
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                // ReadObject fails when the root element does not match the data contract of T or
                // of a known type.
                return (T)serializer.ReadObject(memoryStream);
            }
        }

        /// <summary>
        /// Makes a copy of an instance using the DataContract technique to serialize and deserialize the instance.
        /// </summary>
        /// <remarks>In order to use this method, the nature of type to clone must be the following:
        /// <list type="bullet">
        /// <item>The type must be a reference type.</item>
        /// <item>The reference type must have its <see cref="DataContractAttribute"/> attribute defines.</item>
        /// <item>The reference type must have at least one property or field that has a its <see cref="DataMemberAttribute"/> attribute defines.</item>
        /// </list>
        /// </remarks>
        /// <typeparam name="T">The type to clone.</typeparam>
        /// <param name="instance">The instance to clone.</param>
        /// <returns>The cloned instance.</returns>
        public static T CloneWithDataContract<T>(T instance)
        {
            ContractReboot.Requires<ArgumentNullException>(instance != null);

            // The copy is deep for members marked DataMember only; fields without the attribute
            // come back with their default values.
            return DeserializeWithDataContract<T>(SerializeWithDataContract<T>(instance));
        }

        public static string JsonSerialize<T>(T instance)
        {
            ContractReboot.Requires<ArgumentNullException>(instance != null);
            // An empty sequence is passed instead of null, because the overload checks that every
            // known type is non-null.
            return JsonSerialize(instance, Enumerable.Empty<Type>());
        }

        public static string JsonSerialize<T>(T instance, IEnumerable<Type> knownTypes)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // A null entry in knownTypes is rejected here, before the serializer is built.
            ValidationHelper.AllItemsAreNotNull(knownTypes, "knownTypes");

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), knownTypes);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                serializer.WriteObject(memoryStream, instance);
                memoryStream.Position = 0;
                // The JSON serializer writes UTF-8, so the text decodes the same way as the XML
                // path.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// The parameter is named xml but holds JSON text; it is forwarded unchanged to the
        /// overload below.
        /// </summary>
        public static T JsonDeserialize<T>(string xml)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(xml, "xml");
            return JsonDeserialize<T>(xml, Enumerable.Empty<Type>());
        }

        public static T JsonDeserialize<T>(string json, IEnumerable<Type> knownTypes)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(json, "json");
            ValidationHelper.AllItemsAreNotNull(knownTypes, "knownTypes");

            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(T), knownTypes);
            // JSON input is encoded as UTF-8 to match what JsonSerialize produces.
            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)deserializer.ReadObject(memoryStream);
            }
        }
    }
}
