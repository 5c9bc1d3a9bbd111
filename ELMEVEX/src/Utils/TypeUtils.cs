using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Reflection helpers over types. Overloads that take an object look at the object's runtime type.
    /// </summary>
    public static class TypeUtils
    {
        private const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;

        private static BindingFlags GetFlags(bool isStatic, bool nonPublic)
        {
            return (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance)
                   | BindingFlags.Public | (nonPublic ? BindingFlags.NonPublic : 0);
        }

        #region Generic definitions
        /// <summary>
        /// True when <paramref name="type"/>, one of its base types or interfaces is a constructed <paramref name="genericTypeDefinition"/>.
        /// </summary>
        public static bool ContainsGenericDefinition(Type type, Type genericTypeDefinition)
        {
            return GetGenericArguments(type, genericTypeDefinition) != null;
        }

        /// <summary>
        /// The type arguments with which <paramref name="type"/> (or a base type or interface of it) constructs
        /// <paramref name="genericTypeDefinition"/>; null when it does not.
        /// </summary>
        public static Type[] GetGenericArguments(Type type, Type genericTypeDefinition)
        {
            if (type == null || genericTypeDefinition == null)
                return null;

            if (genericTypeDefinition.IsInterface)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == genericTypeDefinition)
                    return type.GetGenericArguments();
                foreach (var i in type.GetInterfaces())
                    if (i.IsGenericType && i.GetGenericTypeDefinition() == genericTypeDefinition)
                        return i.GetGenericArguments();
                return null;
            }

            for (var t = type; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == genericTypeDefinition)
                    return t.GetGenericArguments();
            return null;
        }

        /// <summary>
        /// The first type argument of <paramref name="genericTypeDefinition"/> in <paramref name="type"/> (Task&lt;T&gt; gives T); null when none.
        /// </summary>
        public static Type GetUnderlyingType(Type type, Type genericTypeDefinition)
        {
            return GetGenericArguments(type, genericTypeDefinition)?.FirstOrDefault();
        }
        #endregion

        #region Names
        public static string GetTypeAlias(this Type type)
        {
            return TypeHelper.GetTypeAlias(type);
        }

        /// <summary>
        /// The name of a type as C# writes it: aliases, T?, T[], Name&lt;A,B&gt;, nested types with their outer type.
        /// </summary>
        public static string GetFriendlyTypeName(Type type)
        {
            if (type == null)
                return null;
            var alias = TypeHelper.GetTypeAlias(type);
            if (alias != null)
                return alias;
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
                return GetFriendlyTypeName(underlying) + "?";
            if (type.IsArray)
                return GetFriendlyTypeName(type.GetElementType()) + "[" + new string(',', type.GetArrayRank() - 1) + "]";
            if (type.IsGenericParameter)
                return type.Name;

            var prefix = type.IsNested ? GetFriendlyTypeName(GetDeclaringType(type)) + "." : "";
            if (!type.IsGenericType)
                return prefix + type.Name;

            var name = type.Name;
            int tick = name.IndexOf('`');
            if (tick >= 0)
                name = name.Substring(0, tick);
            var args = type.GetGenericArguments();
            if (type.IsNested)
                args = args.Skip(type.DeclaringType.GetGenericArguments().Length).ToArray();
            if (args.Length == 0)
                return prefix + name;
            var sb = new StringBuilder(prefix).Append(name).Append('<');
            sb.Append(string.Join(",", args.Select(GetFriendlyTypeName)));
            return sb.Append('>').ToString();
        }
        /// <summary>
        /// The declaring type of a nested type, made with the type's own generic arguments when it is generic.
        /// </summary>
        internal static Type GetDeclaringType(Type type)
        {
            var declaring = type.DeclaringType;
            if (declaring != null && declaring.IsGenericTypeDefinition && type.IsConstructedGenericType)
                declaring = declaring.MakeGenericType(type.GetGenericArguments().Take(declaring.GetGenericArguments().Length).ToArray());
            return declaring;
        }
        #endregion

        #region Type info
        public static bool IsNumericType(this Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return false;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for float, double and decimal (and their nullables).
        /// </summary>
        public static bool IsFloatNumericType(this Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        /// <summary>
        /// True when a value of the type can be null: reference types and Nullable&lt;T&gt;.
        /// </summary>
        public static bool IsNullableType(this Type type)
        {
            return type != null && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null);
        }

        /// <summary>
        /// True for Tuple&lt;...&gt;; with <paramref name="includeValueTuples"/> for ValueTuple&lt;...&gt; too.
        /// </summary>
        public static bool IsTuple(this Type type, bool includeValueTuples = false)
        {
            if (type == null || !type.IsGenericType)
                return false;
            var name = type.GetGenericTypeDefinition().FullName ?? "";
            return name.StartsWith("System.Tuple`", StringComparison.Ordinal)
                   || (includeValueTuples && name.StartsWith("System.ValueTuple`", StringComparison.Ordinal));
        }

        /// <summary>
        /// True for KeyValuePair&lt;TKey, TValue&gt; and DictionaryEntry.
        /// </summary>
        public static bool IsKeyValueType(this Type type)
        {
            return type != null && (type == typeof(System.Collections.DictionaryEntry)
                                    || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)));
        }

        /// <summary>
        /// True for enumerable types other than string (arrays, lists, sets, ...).
        /// </summary>
        public static bool IsEnumerableCollectionType(this Type type)
        {
            return type != null && type != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(type);
        }

        /// <summary>
        /// True for value types and for classes with a public parameterless constructor.
        /// </summary>
        public static bool HasDefaultConstructor(Type type)
        {
            return type != null && (type.IsValueType || (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Public instance properties of a type; for an interface, those of it and of the interfaces it extends.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            Guard.ArgumentNotNull(type, nameof(type));

            if (!type.IsInterface)
                return type.GetProperties(PublicInstance);
            return new[] { type }.Concat(type.GetInterfaces()).SelectMany(x => x.GetProperties(PublicInstance));
        }

        public static PropertyInfo GetProperty(Type type, string name)
        {
            return GetProperty(type, name, false, false);
        }

        public static PropertyInfo GetProperty(this Type type, string name, bool nonPublic)
        {
            return GetProperty(type, name, false, nonPublic);
        }

        /// <summary>
        /// Finds a property by name in the type and its base types (the most derived one wins); null when none.
        /// </summary>
        public static PropertyInfo GetProperty(Type type, string name, bool isStatic, bool nonPublic)
        {
            if (type == null || string.IsNullOrEmpty(name))
                return null;

            var flags = GetFlags(isStatic, nonPublic) | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperties(flags).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
                if (property != null)
                    return property;
            }
            if (type.IsInterface)
                return GetPropertiesFromInterfaces(type, name).FirstOrDefault();
            return null;
        }

        /// <inheritdoc cref="GetProperty(Type, string, bool)"/>
        public static PropertyInfo GetProperty(this object obj, string name, bool nonPublic)
        {
            return obj == null ? null : GetProperty(obj.GetType(), name, false, nonPublic);
        }

        /// <summary>
        /// The properties named <paramref name="name"/> that the interfaces of a type declare.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPropertiesFromInterfaces(Type type, string name)
        {
            if (type == null)
                return Enumerable.Empty<PropertyInfo>();
            return type.GetInterfaces().Select(x => x.GetProperty(name, PublicInstance)).Where(x => x != null);
        }

        /// <inheritdoc cref="GetPropertiesFromInterfaces(Type, string)"/>
        public static IEnumerable<PropertyInfo> GetPropertiesFromInterfaces(object obj, string name)
        {
            return GetPropertiesFromInterfaces(obj?.GetType(), name);
        }

        /// <summary>
        /// The value of an instance property; null when the object or the property is missing.
        /// </summary>
        public static object TryGetPropertyValue(object obj, string name, bool nonPublic)
        {
            var property = GetProperty(obj, name, nonPublic);
            return property != null && property.CanRead ? property.GetValue(obj, null) : null;
        }
        /// <summary>
        /// The value of a public instance property; null when the object or the property is missing.
        /// </summary>
        public static object GetValue(this object obj, string propertyName)
        {
            return TryGetPropertyValue(obj, propertyName, false);
        }
        #endregion

        #region Fields and methods
        /// <summary>
        /// Finds an instance field by name in the object's type and its base types; null when none.
        /// </summary>
        public static FieldInfo GetField(object obj, string name, bool nonPublic)
        {
            if (obj == null)
                return null;
            var flags = GetFlags(false, nonPublic) | BindingFlags.DeclaredOnly;
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, flags);
                if (field != null)
                    return field;
            }
            return null;
        }

        /// <summary>
        /// Finds an instance method by name in the object's type and its base types; null when none.
        /// </summary>
        public static MethodInfo GetMethod(object obj, string name, bool nonPublic)
        {
            return GetMethod(obj, name, nonPublic, null, null);
        }

        /// <summary>
        /// Finds an instance method by name, generic arguments and parameter types (null: any).
        /// A generic method definition is made with <paramref name="genericArguments"/>.
        /// </summary>
        public static MethodInfo GetMethod(object obj, string name, bool nonPublic, Type[] genericArguments, Type[] parameterTypes)
        {
            if (obj == null || string.IsNullOrEmpty(name))
                return null;

            var flags = GetFlags(false, nonPublic) | BindingFlags.DeclaredOnly;
            for (var t = obj.GetType(); t != null; t = t.BaseType)
                foreach (var method in t.GetMethods(flags))
                {
                    if (method.Name != name)
                        continue;
                    var m = method;
                    if (genericArguments != null)
                    {
                        int count = m.IsGenericMethodDefinition ? m.GetGenericArguments().Length : 0;
                        if (count != genericArguments.Length)
                            continue;
                        if (count > 0)
                            m = m.MakeGenericMethod(genericArguments);
                    }
                    if (parameterTypes != null && !m.GetParameters().Select(x => x.ParameterType).SequenceEqual(parameterTypes))
                        continue;
                    return m;
                }
            return null;
        }
        #endregion
    }
}
