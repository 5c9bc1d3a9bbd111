/*
 * Wraps Newtonsoft.Json behind one set of entry points for files, streams and strings, each with a
 * GZip variant. Every path ends in a Serialize or Deserialize call on a JsonSerializer that
 * GetSerializer builds fresh from the options, or from defaults when none are given. That
 * serializer resolves type names through a binder that tries the per-options resolver, then the
 * static resolver, then default binding. Its contract resolver drops IgnoreDataMember members, can
 * skip empty collections and can drop read-only simple properties. RemoveEmptyKeys works apart
 * from this and prunes empty objects and arrays from existing JSON text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Text;

namespace Allaren.Utils
{
    public static class AllarenJsonSerializer
    {
        /// <summary>
        /// A resolver returns null to pass the decision on to the next stage of the binder.
        /// </summary>
        public delegate Type TypeResolverDelegate(string assemblyName, string typeName);

        /// <summary>
        /// Shared by every serializer and consulted only after the resolver given in the options.
        /// </summary>
        internal static TypeResolverDelegate CustomTypeResolver { get; set; }

        #region To/From file

        /// <summary>
        /// File.Create overwrites an existing file.
        /// </summary>
        public static void ToFile(object model, string fileName, AllarenJsonSerializerOptions options = null)
        {
            using (var stream = File.Create(fileName))
                ToStream(model, stream, options);
        }

        public static T FromFile<T>(string fileName, AllarenJsonSerializerOptions options = null)
        {
            return (T)FromFile(fileName, typeof(T), options);
        }
        public static object FromFile(string fileName, Type type, AllarenJsonSerializerOptions options = null)
        {
            using (var stream = File.OpenRead(fileName))
                return FromStream(stream, type, options);
        }

        // CompressFile

        public static void ToCompressedFile(object model, string fileName, AllarenJsonSerializerOptions options = null)
        {
            using (var stream = File.Create(fileName))
                ToCompressedStream(model, stream, options);
        }

        public static T FromCompressedFile<T>(string fileName, AllarenJsonSerializerOptions options = null)
        {
            return (T)FromCompressedFile(fileName, typeof(T), options);
        }

        public static object FromCompressedFile(string fileName, Type type, AllarenJsonSerializerOptions options = null)
        {
            using (var stream = File.OpenRead(fileName))
                return FromCompressedStream(stream, type, options);
        }

        #endregion
        #region To/From compressed stream

        public static void ToCompressedStream(object model, Stream stream, AllarenJsonSerializerOptions options = null)
        {
            // The StreamWriter inside ToStream closes the GZip stream when it is disposed, which
            // writes out the compressed tail before the file is closed.
            using (var compressStream = GZipHelper.CreateCompressStream(stream))
                ToStream(model, compressStream, options);
        }
        public static T FromCompressedStream<T>(Stream stream, AllarenJsonSerializerOptions options = null)
        {
            return (T)FromCompressedStream(stream, typeof(T), options);
        }
        public static object FromCompressedStream(Stream stream, Type type, AllarenJsonSerializerOptions options = null)
        {
            using (var decompressStream = GZipHelper.CreateDecompresstream(stream))
                return FromStream(decompressStream, type, options);
        }

        #endregion
        #region To/From compressed string

        public static string ToCompressedString(object model, AllarenJsonSerializerOptions options = null)
        {
            return GZipHelper.CompressString(ToString(model, options));
        }
        public static T FromCompressedString<T>(string content, AllarenJsonSerializerOptions options = null)
        {
            return (T)FromCompressedString(content, typeof(T), options);
        }
        public static object FromCompressedString(string content, Type type, AllarenJsonSerializerOptions options = null)
        {
            return FromString(GZipHelper.DecompressString(content), type, options);
        }

        #endregion
        #region To/From stream

        public static void ToStream(object model, Stream stream, AllarenJsonSerializerOptions options = null)
        {
            // Disposing the writers also closes the stream passed in, so the caller cannot go on
            // using it. The JSON writer is disposed first and flushes into the StreamWriter.
            using var streamWriter = new StreamWriter(stream);
            using var jsonWriter = new JsonTextWriter(streamWriter);
            var serializer = GetSerializer(options);
            serializer.Serialize(jsonWriter, model);
        }

        public static T FromStream<T>(Stream stream, AllarenJsonSerializerOptions options = null)
        {
            return (T)FromStream(stream, typeof(T), options);
        }
        public static object FromStream(Stream stream, Type type, AllarenJsonSerializerOptions options = null)
        {
            // The StreamReader closes the given stream when it is disposed.
            using var streamReader = new StreamReader(stream);
            using var jsonReader = new JsonTextReader(streamReader);
            var serializer = GetSerializer(options);
            return serializer.Deserialize(jsonReader, type);
        }

        #endregion
        #region To/From string

        public static string ToString(object model, AllarenJsonSerializerOptions options = null)
        {
            var strBuilder = new StringBuilder(512);
            // Invariant culture keeps numbers and dates written the same way regardless of the
            // current culture.
            using (var stringWriter = new StringWriter(strBuilder, CultureInfo.InvariantCulture))
            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                var serializer = GetSerializer(options);
                serializer.Serialize(jsonWriter, model);
            }

            return strBuilder.ToString();
        }

        public static T FromString<T>(string content, AllarenJsonSerializerOptions options = null)
        {
            return (T)FromString(content, typeof(T), options);
        }
        public static object FromString(string content, Type type, AllarenJsonSerializerOptions options = null)
        {
            using var stringReader = new StringReader(content);
            using var jsonReader = new JsonTextReader(stringReader);
            var serializer = GetSerializer(options);
            return serializer.Deserialize(jsonReader, type);
        }

        #endregion
        #region To/From stream helpers

        public static Stream GetStream(object model, AllarenJsonSerializerOptions options = null)
        {
            // ToStream closes this stream, but ToArray still works on a closed MemoryStream, so
            // the bytes are copied into a new stream that starts at position 0.
            using var mem = new MemoryStream();
            ToStream(model, mem, options);

            return new MemoryStream(mem.ToArray());
        }
        public static Stream GetCompressedStream(object model, AllarenJsonSerializerOptions options = null)
        {
            using var mem = new MemoryStream();
            ToCompressedStream(model, mem, options);

            return new MemoryStream(mem.ToArray());
        }

        #endregion
        #region Format

        public static string RemoveEmptyKeys(string json)
        {
            return RemoveEmptyKeys(json, false);
        }

        public static string RemoveEmptyKeys(string json, bool indentedFormat)
        {
            // Null, empty and whitespace-only input is returned unchanged.
            if (String.IsNullOrWhiteSpace(json))
                return json;

            // The top level must be an object or an array; a scalar such as 5 fails this cast.
            var jo = (JContainer)JsonConvert.DeserializeObject(json);
            var nodesToDelete = new List<JToken>();
            // Removing a node can leave its parent empty, so passes repeat until one finds
            // nothing. {"a":{"b":{}}} loses property b in the first pass, property a in the
            // second, and the third pass finds nothing, which gives {}.
            do
            {
                nodesToDelete.Clear();
                ClearEmpty(jo, nodesToDelete);

                foreach (var node in nodesToDelete)
                    node.Remove();

            } while (nodesToDelete.Count > 0);

            return jo.ToString(indentedFormat ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Nodes are only collected here and removed by the caller, since the children cannot
        /// change during enumeration. An empty object or array under a property marks the whole
        /// property for removal. Inside an array the empty element itself is marked. Scalars,
        /// including null and empty strings, are kept.
        /// </summary>
        private static void ClearEmpty(JContainer container, List<JToken> nodesToDelete)
        {
            if (container == null)
                return;

            foreach (var node in container.Children())
            {
                var itemContainer = node as JContainer;
                bool isContainer = node.Type == JTokenType.Object
                                   || node.Type == JTokenType.Array
                                   || node.Type == JTokenType.Property;

                if (isContainer)
                {
                    if (node.HasValues == true)
                        ClearEmpty(itemContainer, nodesToDelete);
                    else
                    {
                        if (container.Type == JTokenType.Property)
                        {
                            nodesToDelete.Add(container);
                            // A property holds one value, so the scan of it can stop here.
                            return;
                        }
                        else
                            nodesToDelete.Add(node);
                    }
                }
            }
        }

        #endregion

        #region Object

        private class CustomSerializationBinder : DefaultSerializationBinder
        {
            private AllarenJsonSerializerOptions _options;
            public CustomSerializationBinder(AllarenJsonSerializerOptions options)
            {
                _options = options;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolver order is options, then the static resolver, then default binding, which
                // yields null instead of throwing when the type cannot be loaded.
                var mergedType = _options?.CustomTypeResolver?.Invoke(assemblyName, typeName);
                if (mergedType != null)
                    return mergedType;

                var currentType = AllarenJsonSerializer.CustomTypeResolver?.Invoke(assemblyName, typeName);
                if (currentType != null)
                    return currentType;

                try
                {
                    return base.BindToType(assemblyName, typeName);
                }
                catch
                {
                    return null;
                }
            }
        }

        // WritablePropertiesOnlyResolver

        private class WritablePropertiesOnlyResolver : DefaultContractResolver
        {
            public bool IgnoreReadOnlyProperties { get; }
            public bool IgnoreEmptyCollection { get; }

            public WritablePropertiesOnlyResolver(bool ignoreReadOnlyProperties, bool ignoreEmptyCollection)
            {
                this.IgnoreReadOnlyProperties = ignoreReadOnlyProperties;
                this.IgnoreEmptyCollection = ignoreEmptyCollection;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Members marked with IgnoreDataMember, including those that inherit the
                // attribute, are removed; the reverse loop keeps the indexes valid during
                // RemoveAt.
                var result = base.GetSerializableMembers(objectType);

                for (var i = result.Count - 1; i >= 0; i--)
                    if (result[i].GetCustomAttribute<IgnoreDataMemberAttribute>(true) != null)
                        result.RemoveAt(i);

                return result;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);

                // Omit empty collections
                if (((property.DefaultValueHandling ?? DefaultValueHandling.Ignore) & DefaultValueHandling.Ignore) == DefaultValueHandling.Ignore
                    && !typeof(string).IsAssignableFrom(property.PropertyType)
                    && typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
                {
                    var oldShouldSerialize = property.ShouldSerialize;
                    var newShouldSerialize = new Predicate<object>(obj =>
                    {
                        // Null values and enumerables that are not ICollection are always written;
                        // a collection is skipped only when IgnoreEmptyCollection is set and Count
                        // is 0.
                        if (!(property.ValueProvider.GetValue(obj) is ICollection value)) return true;
                        return !IgnoreEmptyCollection || value.Count > 0;
                    });

                    // Chained with AND so that an existing ShouldSerialize condition still
                    // applies.
                    property.ShouldSerialize =
                        oldShouldSerialize != null ? o => oldShouldSerialize(o) && newShouldSerialize(o)
                        : newShouldSerialize;
                }

                return property;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var result = base.CreateProperties(type, memberSerialization);
                for (var i = result.Count - 1; i >= 0; i--)
                {
                    var p = result[i];

                    // Exclude Readonly properties
                    if (!p.Writable)
                    {
                        // Read-only strings and value types are removed only when
                        // IgnoreReadOnlyProperties is set. Read-only reference-type properties
                        // stay in, but without type names.
                        if (p.PropertyType == typeof(string) || p.PropertyType.IsValueType)
                        {
                            if (IgnoreReadOnlyProperties)
                                result.RemoveAt(i);
                        }
                        else
                        {
                            result[i].TypeNameHandling = TypeNameHandling.None;
                        }
                    }

                }

                return result;
            }
        }

        // Serializer

        internal static JsonSerializer GetSerializer(AllarenJsonSerializerOptions options = null)
        {
            // Null options fall back to defaults, so a null argument is allowed on every public
            // entry point.
            options ??= new AllarenJsonSerializerOptions();

            var serializer = new JsonSerializer
            {
                Binder = new CustomSerializationBinder(options),
                ContractResolver = new WritablePropertiesOnlyResolver(options.IgnoreReadOnlyProperties, options.IgnoreAndPopulateDefaultValues),
                Formatting = options.WriteIndented ? Formatting.Indented : Formatting.None,
                NullValueHandling = options.IgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
                DefaultValueHandling = options.IgnoreAndPopulateDefaultValues ? DefaultValueHandling.IgnoreAndPopulate : DefaultValueHandling.Include,
                TypeNameHandling = options.IgnoreTypeNames ? TypeNameHandling.None : TypeNameHandling.Auto,
                TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
                MaxDepth = null,
                ReferenceLoopHandling = ReferenceLoopHandling.Error,
                PreserveReferencesHandling = PreserveReferencesHandling.None,
                MetadataPropertyHandling = options.EnableJsonbSupport ? MetadataPropertyHandling.ReadAhead : MetadataPropertyHandling.Default,
            };

            // With references enabled, repeated objects and cycles are written as references
            // instead of raising the error set above.
            if (options.EnableReferences)
            {
                serializer.ReferenceLoopHandling = ReferenceLoopHandling.Serialize;
                serializer.PreserveReferencesHandling = PreserveReferencesHandling.All;
            }

            return serializer;
        }

        #endregion
    }
}
