/*
 * Maps API controller types and their methods to URL paths. GetActionUrl joins the controller path
 * from GetControllerUrl with the method name, minus any Async ending. GetControllerUrl caches one
 * path per type in a locked dictionary and computes it on a miss with GetControllerUrlCore. That
 * method uses an AllarenApiControllerUrlAttribute found on the type, its base types or its
 * interfaces, and otherwise derives the path from the type name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Allaren.Api
{
    internal class AllarenApiInfo
    {
        public static string GetActionUrl(MethodInfo methodInfo)
        {
            // A method with no declaring type is rejected here. Example: GetListAsync on
            // IOrdersController gives "/Orders" + "/" + "GetList".
            var urlController = GetControllerUrl(methodInfo.DeclaringType ?? throw new ArgumentNullException("methodInfo.DeclaringType"));
            var name = methodInfo.Name;
            if (name.EndsWith("Async"))
                name = name.Substring(0, name.Length - "Async".Length);

            return urlController + "/" + name;
        }
        public static string GetControllerUrl(Type controllerType)
        {
            if (controllerType == null)
                throw new ArgumentNullException(nameof(controllerType));

            // The lock turns lookup and insertion into one step, so concurrent callers share a
            // single computed path per type. GetControllerUrlCore runs under the lock.
            lock (s_typeToController)
            {
                if (!s_typeToController.TryGetValue(controllerType, out var url))
                {
                    s_typeToController[controllerType] = url = GetControllerUrlCore(controllerType);
                }

                return url;
            }
        }

        private static readonly Dictionary<Type, string> s_typeToController = new Dictionary<Type, string>();
        private static string GetControllerUrlCore(Type controllerType)
        {
            var attribute = GetAttribute<AllarenApiControllerUrlAttribute>(controllerType);
            if (attribute != null)
            {
                // The path is cut at its last '/' and rejoined, so "/api/Orders" becomes "/api/"
                // plus "Orders", which is the attribute's Url as given.
                var pos = attribute.Url.LastIndexOf('/');
                var lastSegment = attribute.Url.Substring(pos + 1);
                return attribute.Url.Substring(0, pos + 1) + lastSegment;
            }

            {
                string prefix;
                string suffix;
                string url;

                prefix = "Controller";
                suffix = controllerType.Name;
                if (suffix.EndsWith(prefix))
                    suffix = suffix.Substring(0, suffix.Length - prefix.Length);

                // A leading 'I' is dropped only when an uppercase letter follows it, so "IOrders"
                // becomes "Orders" while "Items" stays.
                if (suffix.Length >= 2 && suffix[0] == 'I' && Char.IsUpper(suffix[1]))
                    suffix = suffix.Substring(1);

                url = "/" + suffix;

                return url;
            }
        }


        /// <summary>
        /// Gets a custom attribute of a specified type that is applied to a specified type, searching its base types and interfaces too.
        /// </summary>
        /// <typeparam name="T">The attribute to search for.</typeparam>
        /// <param name="type">The type to inspect.</param>
        /// <returns>A custom attribute that matches T, or null if no such attribute is found.</returns>
        internal static T GetAttribute<T>(Type type) where T : Attribute
        {
            var attribute = type.GetCustomAttribute<T>(false);
            if (attribute != null)
                return attribute;

            // The search covers the nearest base class up to the root, then the interfaces, and
            // the first match wins.
            foreach (var t in Hierarchy(type))
            {
                attribute = t.GetCustomAttribute<T>(false);
                if (attribute != null)
                    return attribute;
            }

            return null;
        }
        internal static IEnumerable<Type> Hierarchy(Type type)
        {
            if (type.BaseType != null)
            {
                var baseType = type.BaseType;
                while (baseType != null)
                {
                    yield return baseType;
                    baseType = baseType.BaseType;
                }
            }

            foreach (var i in type.GetInterfaces())
                yield return i;
        }
    }
}
