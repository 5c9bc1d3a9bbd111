/*
 * Maps the built-in C# type keywords to their types in both directions. One method turns a type
 * into its keyword, and the other turns a name (keyword, full or assembly-qualified) into a type,
 * searching first the runtime and then each loaded assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELMEVEX.Utils
{
    public static class TypeHelper
    {
        private static readonly Dictionary<Type, string> s_aliases = new Dictionary<Type, string>
        {
            { typeof(bool), "bool" }, { typeof(byte), "byte" }, { typeof(sbyte), "sbyte" }, { typeof(char), "char" },
            { typeof(short), "short" }, { typeof(ushort), "ushort" }, { typeof(int), "int" }, { typeof(uint), "uint" },
            { typeof(long), "long" }, { typeof(ulong), "ulong" }, { typeof(float), "float" }, { typeof(double), "double" },
            { typeof(decimal), "decimal" }, { typeof(string), "string" }, { typeof(object), "object" }, { typeof(void), "void" },
        };

        /// <summary>
        /// The C# keyword of a built-in type ("int", "string", ...), or null.
        /// </summary>
        public static string GetTypeAlias(Type type)
        {
            return type != null && s_aliases.TryGetValue(type, out string alias) ? alias : null;
        }

        /// <summary>
        /// Finds a type by its name (assembly qualified, full, or C# alias), looking through the loaded assemblies.
        /// </summary>
        public static Type GetType(string typeName, bool throwOnError)
        {
            Guard.ArgumentNotNullOrEmpty(typeName, nameof(typeName));

            // The alias lookup scans the dictionary by value, so "int" gives System.Int32. With no
            // match, FirstOrDefault yields a default pair whose Key is null, and the search falls
            // through to Type.GetType.
            var type = s_aliases.FirstOrDefault(x => x.Value == typeName).Key
                       ?? Type.GetType(typeName, false);
            if (type == null)
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // The first assembly in the GetAssemblies array that defines the name wins, so
                    // a name found in two assemblies resolves to whichever is listed first.
                    type = assembly.GetType(typeName, false);
                    if (type != null)
                        break;
                }

            // With throwOnError false, a name found nowhere returns null.
            if (type == null && throwOnError)
                throw new TypeLoadException("Type '" + typeName + "' not found.");
            return type;
        }
    }
}
