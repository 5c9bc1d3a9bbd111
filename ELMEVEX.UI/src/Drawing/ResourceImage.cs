using System;

namespace ELMEVEX.Drawing
{
    public class ResourceImage
    {
        public Type ResourceType { get; }

        public string ResourceName { get; }

        public ResourceImage(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }

        /// <summary>
        /// The image when the resource class holds it as a static property named <see cref="ResourceName"/>; else null.
        /// </summary>
        public object TryGetAsStaticResource()
        {
            var property = ResourceType?.GetProperty(ResourceName ?? "", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            return property?.GetValue(null);
        }

        /// <summary>
        /// The stream of the embedded resource <see cref="ResourceName"/> (also looked up in the namespace of <see cref="ResourceType"/>) of the resource class's assembly; else null.
        /// </summary>
        public System.IO.Stream TryGetAsEmbeddedResourceStream()
        {
            if (ResourceType == null || string.IsNullOrEmpty(ResourceName))
                return null;
            var assembly = ResourceType.Assembly;
            return assembly.GetManifestResourceStream(ResourceName) ?? assembly.GetManifestResourceStream(ResourceType.Namespace + "." + ResourceName);
        }
    }
}
