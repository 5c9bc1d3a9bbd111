using System;
using System.Reflection;

namespace FenraNix.Utils
{
    /// <summary>
    /// Reads assembly information attributes.
    /// </summary>
    public static class AssemblyUtils
    {
        /// <summary>
        /// The product name of the assembly (AssemblyProductAttribute); null when it has none.
        /// </summary>
        public static string GetProduct(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));

            return assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        }
    }
}
