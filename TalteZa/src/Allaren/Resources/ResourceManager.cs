using System.Reflection;
using Allaren.Framework;

namespace Allaren.Resources
{
    /// <summary>
    /// Reads the text resources embedded in the app assembly under <see cref="ResourcesDirectory"/>.
    /// </summary>
    public class ResourceManager
    {
        protected virtual string ResourcesDirectory => typeof(ResourceManager).Namespace;

        protected string GetResourceAsString(string nameWithExtension)
        {
            return ResourceHelper.GetResourceString(GetType().GetTypeInfo().Assembly, $"{ResourcesDirectory}.{nameWithExtension}");
        }
    }
}
