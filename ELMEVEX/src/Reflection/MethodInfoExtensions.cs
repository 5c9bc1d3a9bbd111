/*
 * Finds same-named methods with identical parameter types on a method's base classes and
 * interfaces, and uses them to look up an attribute the method itself may not carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ELMEVEX.Utils;

namespace ELMEVEX.Reflection
{
    public static class MethodInfoExtensions
    {
        /// <summary>
        /// Parameter types must match exactly and in order; candidates come in GetAssignableTypes
        /// order, nearest base class first, then interfaces. GetDeclaredMethod throws
        /// AmbiguousMatchException when a type declares several methods of that name.
        /// </summary>
        public static IEnumerable<MethodInfo> GetMethodsForAssignableTypes(this MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            Type[] types = new Type[parameters.Length];
            for (int i = 0; i < types.Length; i++)
                types[i] = parameters[i].ParameterType;

            foreach (Type assignableType in method.DeclaringType.GetAssignableTypes())
            {
                MethodInfo mi = assignableType.GetTypeInfo().GetDeclaredMethod(method.Name);
                if (mi != null && CollectionHelper.SequenceEqual(mi.GetParameters().Select(x => x.ParameterType), types))
                    yield return mi;
            }
        }

        public static T TryGetFirstAttributeIncludingAssignableTypes<T>(this MethodInfo method) where T : Attribute
        {
            // The method's own attribute wins; after that the first match along base classes, then
            // interfaces, is returned, or null.
            T attribute = method.TryGetFirstAttribute<T>(false);
            if (attribute != null)
                return attribute;

            foreach (MethodInfo mi in method.GetMethodsForAssignableTypes())
            {
                attribute = mi.TryGetFirstAttribute<T>(false);
                if (attribute != null)
                    return attribute;
            }

            return default(T);
        }
    }
}
