namespace ELMEVEX.Data
{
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
        };

        public static string ToString(object value) => JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), s_options);

        /// <summary>The value the text holds; the default value for no text.</summary>
        public static T FromString<T>(string value)
            => string.IsNullOrWhiteSpace(value) ? default(T) : JsonSerializer.Deserialize<T>(value, s_options);
    }
}
