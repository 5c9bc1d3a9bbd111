/*
 * Wraps Newtonsoft.Json behind one settings profile that every serialize and deserialize call here
 * shares. Enums are written as strings, default values are left out, and empty collections are
 * skipped. Type names are embedded only where the runtime type differs from the declared type, and
 * a binder limits which embedded type names may be bound on read. The stream overloads dispose
 * their reader or writer, which also closes the caller's stream, and the settings are built fresh
 * for each call.
 */
namespace FenraNix.Utils
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using JetBrains.Annotations;

    internal static class JsonSerializer
    {
        #region Methods — Serialization

        public static void Serialize(Stream stream, object model)
        {
            using (var sw = new StreamWriter(stream))
            using (var jsonWriter = new JsonTextWriter(sw))
                Newtonsoft.Json.JsonSerializer.Create(GetSetting()).Serialize(jsonWriter, model);
        }

        [MustUseReturnValue]
        public static string Serialize(object model) => JsonConvert.SerializeObject(model, GetSetting());
        [MustUseReturnValue]
        public static string Serialize(object model, bool indented) => JsonConvert.SerializeObject(model, GetSetting(indented));

        #endregion
        #region Methods - Deserialization

        [MustUseReturnValue]
        public static T Deserialize<T>(Stream stream) => (T)Deserialize(stream, typeof(T));
        [MustUseReturnValue]
        public static T Deserialize<T>(string json) => (T)Deserialize(json, typeof(T));
        [MustUseReturnValue]
        public static object Deserialize(Stream stream, Type type)
        {
            using (var sr = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(sr))
                return Newtonsoft.Json.JsonSerializer.Create(GetSetting()).Deserialize(jsonReader, type);
        }
        [MustUseReturnValue]
        public static object Deserialize(string json, Type type) => JsonConvert.DeserializeObject(json, type, GetSetting());
        #endregion
        #region Methods
        /// <summary>
        /// With ReadAhead, a "$type" entry is found even when it is not the first property of an
        /// object, at the cost of buffering that object.
        /// </summary>
        private static JsonSerializerSettings GetSetting(bool indented = false)
        {
            return new JsonSerializerSettings
            {
                Formatting = indented ? Formatting.Indented : Formatting.None,
                DefaultValueHandling = DefaultValueHandling.Ignore,
                ContractResolver = new CustomContractResolver(),
                MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
                TypeNameHandling = TypeNameHandling.Auto,
                SerializationBinder = new AppTypesBinder(),
                Converters = { new StringEnumConverter() }
            };
        }
        #endregion

        #region Helpers
        private class AppTypesBinder : DefaultSerializationBinder
        {
            /// <summary>
            /// The default binder resolves the name first, and the result must pass IsAllowed or
            /// deserialization stops with a JsonSerializationException; this only applies when the
            /// JSON carries type names.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                    throw new JsonSerializationException($"Type '{typeName}' is not permitted.");
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type. A closed generic needs a definition from
            /// this assembly, or a collection type from the core library, and every type argument
            /// must pass the same check recursively. Any other type must come from this assembly or
            /// be a primitive, string, decimal or CustomAttributeTypedArgument; for example
            /// string[] passes through its element type.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    var definition = type.GetGenericTypeDefinition();
                    var definitionAllowed = definition.Assembly == typeof(JsonSerializer).Assembly
                        || (definition.Assembly == typeof(object).Assembly && typeof(IEnumerable).IsAssignableFrom(definition));
                    return definitionAllowed && Array.TrueForAll(type.GetGenericArguments(), IsAllowed);
                }
                return type.Assembly == typeof(JsonSerializer).Assembly
                    || type.IsPrimitive || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(CustomAttributeTypedArgument);
            }
        }

        private class CustomContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var result = base.CreateProperty(member, memberSerialization);
                // String is excluded because it is itself IEnumerable, and only properties get
                // this check.
                if (result.PropertyType != typeof(string) && member is PropertyInfo p)
                {
                    if (typeof(IEnumerable).IsAssignableFrom(result.PropertyType))
                        result.ShouldSerialize = x =>
                        {
                            // A collection property is written only when it is non-null and, if it
                            // is an ICollection, has at least one item; any other non-null
                            // enumerable is always written.
                            switch (p.GetValue(x))
                            {
                                case null:
                                    return false;
                                case ICollection c:
                                    return c.Count > 0;
                                default:
                                    return true;
                            }
                        };
                }

                return result;
            }
        }
        #endregion
    }
}
