/*
 * Attribute that finds an icon as a property on a resource type and returns its value. A lookup
 * uses ResourceName, or the member name when none is set, first as is and then with a size suffix.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using System.Reflection;
    using ELMEVEX.Drawing;

    [AttributeUsage(AttributeTargets.All)]
    public class UIIconAttribute : Attribute
    {
        public UIIconAttribute(Type resourceType)
        {
            ResourceType = resourceType;
        }

        public UIIconAttribute(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }

        public UIIconAttribute(string iconName)
        {
            ResourceName = iconName;
        }

        public Type ResourceType { get; }

        public string ResourceName { get; set; }

        public IconSize? IconSize { get; set; }

        /// <summary>
        /// Uses IconSize when set, otherwise Small.
        /// </summary>
        public object GetImage(string memberName)
        {
            return GetImage(memberName, IconSize ?? Drawing.IconSize.Small);
        }

        public object GetImage(string memberName, IconSize size)
        {
            // With neither a resource name nor a member name there is nothing to look up.
            string resourceName = ResourceName ?? memberName;
            if (resourceName == null)
            {
                return null;
            }
            PropertyInfo propertyInfo = ResourceType?.GetTypeInfo().GetDeclaredProperty(resourceName);
            // Falls back to the name with the _{size}x{size} suffix when the plain property is
            // missing or has no static getter; without a ResourceType both lookups give null.
            if (propertyInfo == null || propertyInfo.GetMethod == null || !propertyInfo.GetMethod.IsStatic)
            {
                // dev express adds these sufixes to icons:
                resourceName += string.Format("_{0}x{1}", size, size);
                propertyInfo = ResourceType?.GetTypeInfo().GetDeclaredProperty(resourceName);
            }
            if (propertyInfo == null || !propertyInfo.CanRead ||
                !typeof(object).GetTypeInfo().IsAssignableFrom(propertyInfo.PropertyType.GetTypeInfo()))
            {
                return null;
            }
            // Reads the value with no target instance, as for a static property.
            return propertyInfo.GetValue(null, null);
        }
    }
}
