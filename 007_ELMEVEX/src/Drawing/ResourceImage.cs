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
    }
}
