/*
 * Describes a designed property's type as either a .NET type or a named model of the unit, each
 * possibly a collection, and converts between item and collection forms, nullable and non-nullable
 * forms, and the runtime type. ToString writes a compact name: C# aliases, short names for System
 * and System.Collections.Generic types, and otherwise full names plus the assembly. TryParse reads
 * such names back, recursing through the '?', '[]' and generic-argument forms. A name that
 * resolves to no type but is an identifier becomes a model. Equality compares the type, the model
 * name and the collection flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// The type of a designed property: a .NET type ("int?", "IList&lt;string&gt;", "DateTime") or a model of the unit
    /// ("Order", "IList&lt;Order&gt;"). <see cref="ToString"/> gives the name the JSON model keeps, <see cref="TryParse"/> reads it back.
    /// </summary>
    internal sealed class DesignViewModelTypeInfo : IEquatable<DesignViewModelTypeInfo>
    {
        /// <summary>
        /// The definition name written for a model collection; TryParse accepts a model argument
        /// only under this name.
        /// </summary>
        private const string CollectionName = "IList";

        /// <summary>
        /// Each access builds a new instance, so compare these with Equals and not by reference.
        /// </summary>
        public static DesignViewModelTypeInfo Boolean => FromType(typeof(bool));
        public static DesignViewModelTypeInfo Object => FromType(typeof(object));

        /// <summary>
        /// The .NET type; null for a model.
        /// </summary>
        public Type Type { get; }
        /// <summary>
        /// The item type of a collection, or the type itself, without Nullable; null for a model.
        /// </summary>
        public Type ItemType { get; }
        /// <summary>
        /// The name of the model (of the unit) this type is or holds.
        /// </summary>
        public string ItemModelName { get; }
        public bool IsCollection { get; }
        /// <summary>
        /// The (item) type is a Nullable value type.
        /// </summary>
        public bool IsNullable { get; }
        /// <summary>
        /// True for a non-collection value type (Nullable unwrapped) or string; false for a model
        /// or any other reference type.
        /// </summary>
        public bool IsPrimitive => !IsCollection && ItemModelName == null && ItemType != null && (ItemType.IsValueType || ItemType == typeof(string));

        private DesignViewModelTypeInfo(Type type, Type itemType, string itemModelName, bool isCollection, bool isNullable)
        {
            Type = type;
            ItemType = itemType;
            ItemModelName = itemModelName;
            IsCollection = isCollection;
            IsNullable = isNullable;
        }

        public static DesignViewModelTypeInfo FromType(Type type)
        {
            if (type == null)
                return null;

            // A string implements IEnumerable<char>, but it is kept a scalar here.
            var itemType = type != typeof(string) ? GetCollectionItemType(type) : null;
            var isCollection = itemType != null;
            // Example: List<int?> gives ItemType int, IsNullable true and IsCollection true; int?
            // gives ItemType int, IsNullable true and IsCollection false.
            itemType ??= type;
            var underlyingType = Nullable.GetUnderlyingType(itemType);
            return new DesignViewModelTypeInfo(type, underlyingType ?? itemType, null, isCollection, underlyingType != null);
        }
        public static DesignViewModelTypeInfo FromModel(bool isCollection, string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                throw new ArgumentException("Value cannot be null or empty.", nameof(modelName));
            // A model has no .NET Type or ItemType and is never nullable.
            return new DesignViewModelTypeInfo(null, null, modelName, isCollection, false);
        }

        public DesignViewModelTypeInfo ToItemType()
        {
            if (!IsCollection)
                return this;
            // ItemType has Nullable stripped, so a nullable item is rewrapped: List<int?> gives
            // int?.
            return ItemModelName != null ? FromModel(false, ItemModelName) : FromType(IsNullable ? typeof(Nullable<>).MakeGenericType(ItemType) : ItemType);
        }
        public DesignViewModelTypeInfo ToCollectionType()
        {
            if (IsCollection)
                return this;
            // A .NET scalar becomes IList of its full type, e.g. int? becomes IList<int?>.
            return ItemModelName != null ? FromModel(true, ItemModelName) : FromType(typeof(IList<>).MakeGenericType(Type));
        }
        public DesignViewModelTypeInfo ToNullableType()
            => !IsCollection && Type is { IsValueType: true } && !IsNullable ? FromType(typeof(Nullable<>).MakeGenericType(Type)) : this;
        public DesignViewModelTypeInfo ToNonNullableType()
            => !IsCollection && IsNullable ? FromType(ItemType) : this;

        /// <summary>
        /// The type the built view model gives the property: a model is a <see cref="DesignViewModel"/>.
        /// </summary>
        internal Type ToRuntimeType() => Type ?? (IsCollection ? typeof(IList<DesignViewModel>) : typeof(DesignViewModel));

        #region Names

        public override string ToString()
        {
            // A model has no Type, so its name is the model name alone, or e.g. "IList<Order>" for
            // a collection.
            if (ItemModelName != null)
                return IsCollection ? CollectionName + "<" + ItemModelName + ">" : ItemModelName;
            return GetName(Type);
        }

        private static string GetName(Type type)
        {
            // Suffixes are peeled recursively, so an array of int? is written as the name of int?
            // followed by "[]".
            var underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
                return GetName(underlyingType) + "?";
            if (type.IsArray)
                return GetName(type.GetElementType()) + "[]";
            if (TypeHelper.GetTypeAlias(type) is { } alias)
                return alias;

            // Types in System and System.Collections.Generic are written with their short names,
            // which FindType restores by trying those namespaces.
            var isShort = type.Namespace is "System" or "System.Collections.Generic";
            var name = isShort ? type.Name : type.FullName ?? type.Name;
            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                name = isShort ? definition.Name : definition.FullName;
                // The arity suffix is cut, so List`1 becomes "List<" followed by each argument's
                // name from this same method and ">".
                name = name.Substring(0, name.IndexOf('`')) + "<" + string.Join(", ", type.GetGenericArguments().Select(GetName)) + ">";
            }

            // Types outside the core library, the annotations assembly and this assembly get ",
            // AssemblyName" appended so that TryParse can load them.
            if (!isShort && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(UILayoutAttribute).Assembly && type.Assembly != typeof(DesignViewModelTypeInfo).Assembly)
                name += ", " + type.Assembly.GetName().Name;
            return name;
        }

        /// <summary>
        /// Reads a type name written by <see cref="ToString"/>; a plain identifier that names no type is a model; null when the name is invalid.
        /// </summary>
        public static DesignViewModelTypeInfo TryParse(string name)
        {
            // A null or blank name gives null.
            name = name?.Trim();
            if (string.IsNullOrEmpty(name))
                return null;

            if (name.EndsWith("?", StringComparison.Ordinal))
            {
                var inner = TryParse(name.Substring(0, name.Length - 1));
                // '?' wraps a value type in Nullable; for an already-nullable type, a reference
                // type or a model, the inner result is returned unchanged.
                return inner?.Type is { IsValueType: true } t && Nullable.GetUnderlyingType(t) == null ? FromType(typeof(Nullable<>).MakeGenericType(t)) : inner;
            }
            if (name.EndsWith("[]", StringComparison.Ordinal))
                return TryParse(name.Substring(0, name.Length - 2))?.Type?.MakeArrayType() is { } arrayType ? FromType(arrayType) : null;

            var start = name.IndexOf('<');
            if (start > 0 && name.EndsWith(">", StringComparison.Ordinal))
            {
                var definitionName = name.Substring(0, start).Trim();
                var pieces = SplitArguments(name.Substring(start + 1, name.Length - start - 2)).ToList();
                // An argument from another assembly was written "Name, Assembly", and
                // SplitArguments cuts it at that comma; scanning from the end, neighbouring pieces
                // are rejoined when the joined text loads as a type.
                for (var i = pieces.Count - 2; i >= 0; i--)   // an argument of another assembly is written "Name, Assembly" (GetName)
                    if (Type.GetType(pieces[i] + "," + pieces[i + 1], false) != null)
                    {
                        pieces[i] += "," + pieces[i + 1];
                        pieces.RemoveAt(i + 1);
                    }
                var arguments = pieces.Select(TryParse).ToList();
                if (arguments.Any(x => x == null))
                    return null;

                // A single model argument is accepted only under IList and only when it is not
                // already a collection; any other generic over a model gives null.
                if (arguments.Count == 1 && arguments[0].ItemModelName != null)
                    return definitionName == CollectionName && !arguments[0].IsCollection ? FromModel(true, arguments[0].ItemModelName) : null;
                if (arguments.Any(x => x.Type == null))
                    return null;

                // The generic definition is looked up by its CLR arity name, e.g. "Dictionary`2"
                // for two arguments.
                var definition = FindType(definitionName + "`" + arguments.Count);
                return definition != null ? FromType(definition.MakeGenericType(arguments.Select(x => x.Type).ToArray())) : null;
            }

            var type = FindType(name);
            if (type != null)
                return FromType(type);

            // An unresolved name becomes a model only when IsIdentifier accepts it; otherwise the
            // name is invalid.
            return name.IsIdentifier() ? FromModel(false, name) : null;
        }

        private static Type FindType(string name)
        {
            // A name without a dot also tries System and System.Collections.Generic, matching the
            // short names GetName writes.
            return TypeHelper.GetType(name, false)
                   ?? (name.Contains('.') ? null : TypeHelper.GetType("System." + name, false) ?? TypeHelper.GetType("System.Collections.Generic." + name, false));
        }
        private static IEnumerable<string> SplitArguments(string text)
        {
            // Depth tracks angle-bracket nesting, so commas inside nested arguments don't split:
            // "int, Dictionary<int, string>" yields two pieces, which TryParse then trims.
            var depth = 0;
            var begin = 0;
            for (var i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '<': depth++; break;
                    case '>': depth--; break;
                    case ',' when depth == 0:
                        yield return text.Substring(begin, i - begin);
                        begin = i + 1;
                        break;
                }
            }
            yield return text.Substring(begin);
        }
        private static Type GetCollectionItemType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            // A type that is itself IEnumerable<T> counts directly; otherwise the first generic
            // IEnumerable interface that GetInterfaces lists is used.
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        #endregion

        #region Equality

        /// <summary>
        /// IsNullable is not compared because Type already tells int from int?, and for models it
        /// is always false.
        /// </summary>
        public bool Equals(DesignViewModelTypeInfo other)
            => other != null && other.Type == Type && other.ItemModelName == ItemModelName && other.IsCollection == IsCollection;
        public override bool Equals(object obj) => Equals(obj as DesignViewModelTypeInfo);
        public override int GetHashCode() => HashCode.Combine(Type, ItemModelName, IsCollection);

        #endregion
    }
}
