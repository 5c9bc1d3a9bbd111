/*
 * Builds readable names for types and methods and walks a type's base classes and interfaces. The
 * GetGenericName family prints short C#-like names such as List<Int32>. The
 * GetOptionalFullGenericNameOrAlias family prefers an alias and lets a resolver decide per type
 * whether to use the namespace-qualified name, while GetFullNameWithoutAssembly keeps the CLR
 * backtick form without assembly details. Each family recurses through generic arguments, with a
 * MemberInfo overload that dispatches to the Type or MethodInfo version, and GetAssignableTypes
 * feeds the attribute lookups here and in MethodInfoExtensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using ELMEVEX.Utils;

namespace ELMEVEX.Reflection
{
    /// <summary>
    /// Contains extensions methods for <see cref="Type"/> class.
    /// </summary>
    public static class TypeExtensions
    {
        /// <inheritdoc cref="TypeUtils.ContainsGenericDefinition"/>
        public static bool ContainsGenericDefinition(this Type type, Type genericTypeDefinition)
        {
            return TypeUtils.ContainsGenericDefinition(type, genericTypeDefinition);
        }

        /// <inheritdoc cref="TypeUtils.GetGenericArguments"/>
        public static Type[] GetGenericArguments(this Type type, Type genericTypeDefinition)
        {
            return TypeUtils.GetGenericArguments(type, genericTypeDefinition);
        }

        #region Generic Name
        public static string GetAlias(this Type type)
        {
            return TypeHelper.GetTypeAlias(type);
        }

        /// <inheritdoc cref="MemberUtils.GetGenericName"/>
        public static string GetGenericName(this MemberInfo member)
        {
            // A Type passed as MemberInfo arrives as a TypeInfo at run time and is routed to the
            // Type overload; members other than types and methods give their plain Name.
            switch (member)
            {
                case TypeInfo typeInfo:
                    return typeInfo.AsType()
                                   .GetGenericName();

                case MethodInfo methodInfo:
                    return methodInfo.GetGenericName();

                default:
                    return member.Name;
            }
        }

        /// <inheritdoc cref="TypeUtils.GetGenericName"/>
        public static string GetGenericName(this Type type)
        {
            // Open definitions print their parameter names and constructed types their arguments,
            // recursively: List<int> gives List<Int32>, Dictionary<string, List<int>> gives
            // Dictionary<String,List<Int32>>, typeof(List<>) gives List<T>. void is special-cased;
            // other types keep CLR names such as Int32.
            TypeInfo ti = type.GetTypeInfo();
            return ti.IsGenericType
                       ? GetGenericNameInner(type.Name, ti.IsGenericTypeDefinition ? ti.GenericTypeParameters : ti.GenericTypeArguments)
                       : (type == typeof(void) ? "void" : type.Name);
        }

        /// <inheritdoc cref="MemberUtils.GetGenericName"/>
        public static string GetGenericName(this MethodInfo method)
        {
            // Method names carry no backtick suffix, so Select<int, string> becomes
            // Select<Int32,String>.
            return !method.IsGenericMethod
                       ? method.Name
                       : GetGenericNameInner(method.Name, method.GetGenericArguments());
        }

        private static string GetGenericNameInner(string name, Type[] types)
        {
            StringBuilder sb = new StringBuilder();
            // Cuts the arity suffix at the last backtick, e.g. List`1 becomes List. Callers reach
            // this only for generic types or methods, which always have at least one argument for
            // types[0].
            sb.Append(name.LastIndexOf('`') < 0 ? name : name.Substring(0, name.LastIndexOf('`')));
            sb.Append('<');
            sb.Append(types[0].GetGenericName());

            for (int i = 1; i < types.Length; i++)
            {
                sb.Append(',');
                sb.Append(types[i].GetGenericName());
            }

            sb.Append('>');

            return sb.ToString();
        }
        #endregion
        
        /// <inheritdoc cref="MemberUtils.GetFullGenericName"/>
        public static string GetFullGenericName(this MemberInfo member)
        {
            return MemberUtils.GetFullGenericName(member);
        }

        /// <inheritdoc cref="MemberUtils.GetFullGenericNameOrAlias"/>
        public static string GetFullGenericNameOrAlias(this MemberInfo member)
        {
            return MemberUtils.GetFullGenericNameOrAlias(member);
        }

        /// <inheritdoc cref="MemberUtils.GetFullGenericNameOrAlias"/>
        public static string GetFullGenericNameOrAlias(this Type type)
        {
            return MemberUtils.GetFullGenericNameOrAlias(type);
        }

        /// <inheritdoc cref="MemberUtils.GetFullGenericNameOrAlias"/>
        public static string GetFullGenericNameOrAlias(this MethodInfo method)
        {
            return MemberUtils.GetFullGenericNameOrAlias(method);
        }

        #region GetOptionalFullGenericNameOrAlias
        public static string GetOptionalFullGenericNameOrAlias(this MemberInfo member, Func<Type, bool> resolver)
        {
            switch (member)
            {
                case TypeInfo typeInfo:
                    return typeInfo.AsType().GetOptionalFullGenericNameOrAlias(resolver);

                case MethodInfo methodInfo:
                    return methodInfo.GetOptionalFullGenericNameOrAlias(resolver);

                default:
                    return member.Name;
            }
        }

        public static string GetOptionalFullGenericNameOrAlias(this Type type, Func<Type, bool> resolver)
        {
            TypeInfo ti = type.GetTypeInfo();
            // A known alias from TypeHelper wins; otherwise the resolver picks the
            // namespace-qualified name or the short Name. The generic definition supplies the full
            // name because a constructed type's FullName embeds its arguments with assembly
            // details.
            string nameOrAlias = TypeHelper.GetTypeAlias(type)
                                     ?? (resolver.Invoke(type) ? GetFullName(ti.IsGenericType ? type.GetGenericTypeDefinition() : type) : type.Name);

            // Arguments are named with the same resolver; e.g. a resolver that always returns true
            // turns List<T> into System.Collections.Generic.List<T> when TypeHelper has no alias
            // for it.
            return ti.IsGenericType
                       ? GetOptionalFullGenericNameOrAliasInner(nameOrAlias, ti.IsGenericTypeDefinition ? ti.GenericTypeParameters : ti.GenericTypeArguments, resolver)
                       : nameOrAlias;
        }

        public static string GetOptionalFullGenericNameOrAlias(this MethodInfo method, Func<Type, bool> resolver)
        {
            // The resolver is asked about the declaring type, not the method; a true answer
            // prefixes the declaring type's full name or alias and a dot.
            string name = resolver.Invoke(method.DeclaringType)
                             ? method.DeclaringType.GetFullGenericNameOrAlias() + "." + method.Name
                             : method.Name;
            
            return !method.IsGenericMethod
                       ? name
                       : GetOptionalFullGenericNameOrAliasInner(name, method.GetGenericArguments(), resolver);
        }

        private static string GetOptionalFullGenericNameOrAliasInner(string name, Type[] types, Func<Type, bool> resolver)
        {
            // The capacity is only a guess of ten characters per argument; the builder grows as
            // needed.
            StringBuilder sb = new StringBuilder(name.Length + types.Length * 10);
            sb.Append(name.LastIndexOf('`') < 0 ? name : name.Substring(0, name.LastIndexOf('`')));
            sb.Append('<');
            sb.Append(types[0].GetOptionalFullGenericNameOrAlias(resolver));

            for (int i = 1; i < types.Length; i++)
            {
                sb.Append(',');
                sb.Append(types[i].GetOptionalFullGenericNameOrAlias(resolver));
            }

            sb.Append('>');

            return sb.ToString();
        }

        #endregion

        #region GetFullNameWithoutAssembly
        public static string GetFullNameWithoutAssembly(this MemberInfo member)
        {
            switch (member)
            {
                case TypeInfo typeInfo:
                    return typeInfo.AsType().GetFullNameWithoutAssembly();

                case MethodInfo methodInfo:
                    return methodInfo.GetFullNameWithoutAssembly();

                default:
                    return member.Name;
            }
        }

        public static string GetFullNameWithoutAssembly(this Type type)
        {
            TypeInfo ti = type.GetTypeInfo();

            // Starts from the generic definition's full name, e.g.
            // System.Collections.Generic.Dictionary`2, with the '+' of nested types turned into
            // '.'.
            string name = GetFullName(ti.IsGenericType ? type.GetGenericTypeDefinition() : type);

            // Dictionary<string, int> gives
            // System.Collections.Generic.Dictionary`2[System.String,System.Int32], where
            // Type.FullName would add assembly-qualified arguments in double brackets.
            return ti.IsGenericType
                       ? GetFullNameWithoutAssemblyInner(name, ti.IsGenericTypeDefinition ? ti.GenericTypeParameters : ti.GenericTypeArguments)
                       : name;
        }

        public static string GetFullNameWithoutAssembly(this MethodInfo method)
        {
            // Methods are qualified by their declaring type's name in the same form, and generic
            // methods get a `n[...] list; generic M<T> on class C in namespace N gives N.C.M`1[T].
            string name = method.DeclaringType.GetFullNameWithoutAssembly() + "." + method.Name;
            
            return !method.IsGenericMethod
                       ? name
                       : GetFullNameWithoutAssemblyInner(name, method.GetGenericArguments());
        }

        private static string GetFullNameWithoutAssemblyInner(string name, Type[] types)
        {
            StringBuilder sb = new StringBuilder(name.Length + types.Length * 10);
            // Strips any existing arity and re-appends the count of types, so List`1 keeps its `1
            // and a method name gains its arity.
            sb.Append(name.LastIndexOf('`') < 0 ? name : name.Substring(0, name.LastIndexOf('`')));
            sb.Append('`');
            sb.Append(types.Length);
            sb.Append('[');
            sb.Append(types[0].GetFullNameWithoutAssembly());

            for (int i = 1; i < types.Length; i++)
            {
                sb.Append(',');
                sb.Append(types[i].GetFullNameWithoutAssembly());
            }

            sb.Append(']');

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Lazily yields the base class chain nearest first, ending with Object, then every
        /// interface from ImplementedInterfaces, inherited ones included; for class B : A,
        /// IDisposable that is A, Object, IDisposable. Interfaces have no base type, so only their
        /// parent interfaces appear.
        /// </summary>
        public static IEnumerable<Type> GetAssignableTypes(this Type type)
        {
            if (type.GetTypeInfo().BaseType != null)
            {
                Type t = type.GetTypeInfo().BaseType;
                while (t != null)
                {
                    yield return t;
                    t = t.GetTypeInfo().BaseType;
                }
            }

            foreach (var i in type.GetTypeInfo().ImplementedInterfaces)
                yield return i;
        }

        public static T TryGetFirstAttributeIncludingAssignableTypes<T>(this Type type) where T : Attribute
        {
            // Checks attributes declared on the type itself first (inherit false), then each
            // assignable type in GetAssignableTypes order, returning the first hit or null.
            T attribute = type.GetTypeInfo().GetCustomAttribute<T>(false);
            if (attribute != null)
                return attribute;

            foreach (Type t in type.GetAssignableTypes())
            {
                attribute = t.GetTypeInfo().GetCustomAttribute<T>(false);
                if (attribute != null)
                    return attribute;
            }

            return default(T);
        }

        public static IList<PropertyInfo> GetPropertiesFromInterfaces(this Type type)
        {
            // Starts with the type's own properties from TypeUtils.GetProperties and records their
            // names.
            IList<PropertyInfo> result = new List<PropertyInfo>(TypeUtils.GetProperties(type));
            var names = new HashSet<string>(result.Select(x => x.Name));
            foreach (Type i in type.GetTypeInfo().ImplementedInterfaces)
            {
                var props = TypeUtils.GetProperties(i);
                foreach (PropertyInfo pi in props)
                {
                    // Names alone decide duplicates, so an interface property sharing a name with
                    // one already listed is skipped even if its type differs; the first interface
                    // listing a name wins.
                    if (names.Add(pi.Name))
                        result.Add(pi);
                }
            }

            return result;
        }

        #region Utility Methods
        private static string GetFullName(Type type)
        {
            // FullName is null for generic parameters such as T, so Name is used instead; '+'
            // separates nested types in CLR names, so Outer+Inner becomes Outer.Inner.
            return (type.FullName ?? type.Name).Replace("+", ".");
        }
        #endregion
    }
}
