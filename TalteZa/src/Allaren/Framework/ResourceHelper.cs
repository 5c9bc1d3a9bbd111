using System;
using System.IO;
using System.Reflection;

namespace Allaren.Framework
{
    /// <summary>
    /// Reads the embedded resources of an assembly by their logical names.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>The resource's stream; throws when the assembly holds no resource of that name.</summary>
        public static Stream GetStream(Assembly assembly, string name)
        {
            return assembly.GetManifestResourceStream(name)
                ?? throw new ArgumentException($"The assembly {assembly.GetName().Name} has no resource {name}.", nameof(name));
        }

        /// <summary>The resource's text (UTF-8).</summary>
        public static string GetResourceString(Assembly assembly, string name)
        {
            using (var stream = GetStream(assembly, name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
