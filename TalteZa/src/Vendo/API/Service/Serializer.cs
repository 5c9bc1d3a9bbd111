/*
 * Holds one shared set of Newtonsoft.Json rules, used both to write objects as JSON text and to
 * read UTF-8 JSON streams back into a given type.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Vendo.API.Service
{
    /// <summary>
    /// JSON żądań i odpowiedzi API (Newtonsoft.Json).
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Null properties are left out, so new TokenDTO() becomes {}; enums go by name, so
        /// eTypBankKasa.Kasa is written as "Kasa", not 0.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };
        public static readonly JsonSerializer JsonSerializer = JsonSerializer.Create(Settings);

        public static string ToJson(object value) => JsonConvert.SerializeObject(value, Settings);

        public static object FromStream(Stream stream, Type type)
        {
            // Disposing the readers here also closes the passed stream.
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            using (var json = new JsonTextReader(reader))
                return JsonSerializer.Deserialize(json, type);
        }
    }
}
