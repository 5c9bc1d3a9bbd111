/*
 * A Json.NET converter for any non-string enumerable. It writes such a value as a JSON array. When
 * reading, it accepts either an array or a single bare value, which it wraps as a one-item
 * collection. Every read builds a List<T> of the element type, and array targets are then copied
 * into a T[].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allaren.Utils
{
    /// <summary>
    /// Reads a collection property of a saved filter from a JSON array or from a single value (a one-item collection);
    /// writes it as an array.
    /// </summary>
    public class ObjectToCollectionConverter : JsonConverter
    {
        /// <summary>
        /// A string is IEnumerable of char, so it is excluded explicitly; otherwise every string
        /// would be written as an array of characters.
        /// </summary>
        public override bool CanConvert(Type objectType) => typeof(IEnumerable).IsAssignableFrom(objectType) && objectType != typeof(string);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null collection is written as JSON null, not as an empty array.
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartArray();
            foreach (var item in (IEnumerable)value)
                serializer.Serialize(writer, item);
            writer.WriteEndArray();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // An array uses its element type, and a generic type uses its first type argument. For
            // example, List<int> gives int, while a non-generic ArrayList gives object.
            var elementType = objectType.IsArray ? objectType.GetElementType() : objectType.GetGenericArguments().FirstOrDefault() ?? typeof(object);
            var token = JToken.Load(reader);
            // A lone token becomes a one-item list. Reading 5 into int[] gives [5], and reading
            // [1,2] gives two items.
            var tokens = token is JArray array ? array.ToList() : new List<JToken> { token };

            // For targets that are not arrays, this List<T> is returned as it is. The property
            // type must therefore be assignable from List<T>, such as IEnumerable<T>, IList<T> or
            // List<T>.
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (var t in tokens)
                list.Add(t.ToObject(elementType, serializer));

            if (!objectType.IsArray)
                return list;

            // Arrays cannot be filled through IList.Add, so the built list is copied into a new
            // array of the same length.
            var result = Array.CreateInstance(elementType, list.Count);
            list.CopyTo(result, 0);
            return result;
        }
    }
}
