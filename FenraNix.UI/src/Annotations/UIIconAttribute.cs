/*
 * Describes an icon for any member. The icon can be a direct value, a resource looked up by type
 * and name, or a related property name, with an optional color. GetIcon chooses among these and
 * applies the color last.
 */
using System;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public class UIIconAttribute : UIAttribute
    {
        public object IconValue { get; }
        [RelatedProperty(Suffix = "Icon", IsOneWay = true)]
        public string IconProperty { get; set; }

        public Type ResourceType { get; }
        public string ResourceName { get; }

        public string Color { get; set; }

        public UIIconAttribute() { }
        public UIIconAttribute(Type resourceType) => ResourceType = resourceType;
        public UIIconAttribute(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }
        public UIIconAttribute(Type resourceType, string resourceName, string color)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
            Color = color;
        }
        public UIIconAttribute(object iconValue) => IconValue = iconValue;
        public UIIconAttribute(object iconValue, string color)
        {
            IconValue = iconValue;
            Color = color;
        }

        /// <summary>
        /// Resolution order: IconValue wins if set. Otherwise the icon comes from ResourceType plus
        /// ResourceName, with memberName used when ResourceName is null. For example, ResourceType
        /// typeof(UIPlatformIcons), no ResourceName, and memberName "Save" gives a UIPlatformIcon
        /// named "Save". Any other ResourceType gives a UIResourceImage.
        /// </summary>
        public object GetIcon(string memberName = null)
        {
            var icon = IconValue;
            if (icon is null && ResourceType != null && !string.IsNullOrEmpty(ResourceName ?? memberName))
                icon = ResourceType == typeof(UIPlatformIcons) ? new UIPlatformIcon(ResourceName ?? memberName) : (object)new UIResourceImage(ResourceType, ResourceName ?? memberName);

            // When Color is set, the result is wrapped in UIIconWithColor, whatever source
            // produced it.
            if (!string.IsNullOrEmpty(Color))
                icon = new UIIconWithColor(icon, new UIColor(Color));

            return icon;
        }
    }
}
