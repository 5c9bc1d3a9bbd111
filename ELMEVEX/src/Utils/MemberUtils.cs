using System;
using System.Linq;
using System.Reflection;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Names of types and members with their generic arguments.
    /// </summary>
    public static class MemberUtils
    {
        /// <summary>
        /// The name of a type or method with its generic arguments: List&lt;Int32&gt;, Get&lt;T&gt;.
        /// </summary>
        public static string GetGenericName(MemberInfo member)
        {
            return GetName(member, false, false);
        }

        /// <summary>
        /// The full name (namespace and outer types) with generic arguments: System.Collections.Generic.List&lt;System.Int32&gt;;
        /// for a method: its type's full name, a dot and the method's name.
        /// </summary>
        public static string GetFullGenericName(MemberInfo member)
        {
            return GetName(member, true, false);
        }

        /// <summary>
        /// As <see cref="GetFullGenericName"/>, with C# aliases for the built-in types: List&lt;int&gt;.
        /// </summary>
        public static string GetFullGenericNameOrAlias(MemberInfo member)
        {
            return GetName(member, true, true);
        }

        private static string GetName(MemberInfo member, bool full, bool alias)
        {
            switch (member)
            {
                case null:
                    return null;
                case Type type:
                    return GetTypeName(type, full, alias);
                case MethodInfo method:
                    var name = (full && method.DeclaringType != null ? GetTypeName(method.DeclaringType, true, alias) + "." : "") + method.Name;
                    return method.IsGenericMethod ? name + GetArguments(method.GetGenericArguments(), full, alias) : name;
                default:
                    return (full && member.DeclaringType != null ? GetTypeName(member.DeclaringType, true, alias) + "." : "") + member.Name;
            }
        }

        private static string GetTypeName(Type type, bool full, bool alias)
        {
            if (alias && TypeHelper.GetTypeAlias(type) is string a)
                return a;
            if (type.IsArray)
                return GetTypeName(type.GetElementType(), full, alias) + "[" + new string(',', type.GetArrayRank() - 1) + "]";
            if (type.IsGenericParameter)
                return type.Name;

            var name = type.Name;
            int tick = name.IndexOf('`');
            if (tick >= 0)
                name = name.Substring(0, tick);
            if (full)
                name = (type.IsNested ? GetTypeName(TypeUtils.GetDeclaringType(type), true, alias)
                                      : type.Namespace) is string prefix && prefix.Length > 0 ? prefix + "." + name : name;

            if (!type.IsGenericType)
                return name;
            var args = type.GetGenericArguments();
            if (type.IsNested && type.DeclaringType.IsGenericType)
                args = args.Skip(type.DeclaringType.GetGenericArguments().Length).ToArray();
            return args.Length == 0 ? name : name + GetArguments(args, full, alias);
        }

        private static string GetArguments(Type[] args, bool full, bool alias)
        {
            return "<" + string.Join(",", args.Select(x => GetTypeName(x, full, alias))) + ">";
        }
    }
}
