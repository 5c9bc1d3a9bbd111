/*
 * Gives members and assemblies one TryGetFirstAttribute call, built on GetCustomAttribute, that
 * returns null when the attribute is absent.
 */
using System;
using System.Reflection;

namespace ELMEVEX.Reflection
{
    public static class MemberInfoExtensions
    {
        /// <summary>
        /// GetCustomAttribute&lt;T&gt; throws AmbiguousMatchException when more than one matching
        /// attribute is found.
        /// </summary>
        public static T TryGetFirstAttribute<T>(this MemberInfo memberInfo, bool inherit) where T : Attribute
        {
            return memberInfo.GetCustomAttribute<T>(inherit);
        }

        public static T TryGetFirstAttribute<T>(this Assembly assembly, bool inherit) where T : Attribute
        {
            return assembly.GetCustomAttribute<T>();
        }
    }
}
