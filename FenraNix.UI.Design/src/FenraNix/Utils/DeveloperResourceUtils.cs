namespace FenraNix.Utils
{
    using System;
    using System.IO;

    /// <summary>
    /// Layout resources of a window type: the saved layout state (JSON) that ships embedded beside the type's source file
    /// as "{TypeName}.layout.json", and the path a developer writes it to.
    /// </summary>
    internal static class DeveloperResourceUtils
    {
        private const string LayoutResourceSuffix = ".layout.json";

        /// <summary>
        /// The content of the type's embedded layout resource, or null when the assembly has none.
        /// </summary>
        public static string GetLayoutResourceContent(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var resourceName = type.FullName + LayoutResourceSuffix;
            using (var stream = type.Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The path of the type's layout resource file: beside <paramref name="sourceFilePath"/> (a source file of the same folder).
        /// </summary>
        public static string GetLayoutResourceFilePath(Type type, string sourceFilePath)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var separator = sourceFilePath.LastIndexOfAny(new[] { '/', '\\' });
            var directory = separator >= 0 ? sourceFilePath.Substring(0, separator + 1) : string.Empty;
            return directory + type.Name + LayoutResourceSuffix;
        }
    }
}
