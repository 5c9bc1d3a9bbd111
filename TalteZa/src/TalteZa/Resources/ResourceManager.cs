/*
 * Loads embedded text resources from this assembly by name, prefixed with this class's namespace,
 * and caches each one in a static ConcurrentDictionary shared by all subclasses.
 */
using Allaren.Framework;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;

namespace TalteZa.Resources
{
    public class ResourceManager
    {
        private static readonly IDictionary<string, string> s_files = new ConcurrentDictionary<string, string>();

        protected static string GetResourceAsString(string nameWithExtension)
        {
            if (s_files.TryGetValue(nameWithExtension, out string resource))
            {
                return resource;
            }

            // On a miss the resource is read and stored, and two threads that miss at once may
            // both read it, with the last write kept.
            return s_files[nameWithExtension] = ResourceHelper.GetResourceString(typeof(ResourceManager).GetTypeInfo().Assembly, $"{typeof(ResourceManager).Namespace}.{nameWithExtension}");
        }
    }
}
