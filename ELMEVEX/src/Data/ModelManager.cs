namespace ELMEVEX.Data
{
    using System.Linq;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Keeps model values (settings, arrays, records) as JSON text.
    /// </summary>
    public static class ModelManager
    {
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            Converters = { new JsonStringEnumConverter() },
            TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver { Modifiers = { LeaveOutIgnored } },
        };

        // The models mark what they keep out of their JSON with Newtonsoft's [JsonIgnore] (values worked out on reading).
        private static void LeaveOutIgnored(System.Text.Json.Serialization.Metadata.JsonTypeInfo info)
        {
            for (var i = info.Properties.Count - 1; i >= 0; i--)
                if (info.Properties[i].AttributeProvider?.GetCustomAttributes(true).Any(a => a.GetType().FullName == "Newtonsoft.Json.JsonIgnoreAttribute") == true)
                    info.Properties.RemoveAt(i);
        }

        public static string ToString(object value) => JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), s_options);

        /// <summary>The value the text holds; the default value for no text.</summary>
        public static T FromString<T>(string value)
            => string.IsNullOrWhiteSpace(value) ? default(T) : JsonSerializer.Deserialize<T>(value, s_options);
    }
}
