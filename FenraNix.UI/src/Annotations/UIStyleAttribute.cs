/*
 * Declares the styling attributes for classes and properties: separate ones for background color,
 * background image, text color and font, and an obsolete combined UIStyleAttribute that carries
 * all of those settings at once. Each implements IUIStyleAttribute plus the interface for each
 * style it carries, so code that reads styles through those interfaces can take either the
 * single-purpose attributes or the combined one. The color and font settings come in pairs: a
 * fixed string value, and a related property name, typed as UIColor or UIFont, that names a member
 * supplying the value.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UIBackgroundColorAttribute : Attribute, IUIBackgroundColorAttribute, IUIStyleAttribute
    {
        public string BackgroundColor { get; set; }

        [RelatedProperty(typeof(UIColor), Suffix = "BackgroundColor", IsOneWay = true)]
        public string BackgroundColorProperty { get; set; }

        /// <exclude />
        public UIBackgroundColorAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UIBackgroundImageAttribute : Attribute, IUIBackgroundImageAttribute, IUIStyleAttribute
    {
        /// <summary>
        /// The image is described by a resource type plus a name, both set by name, and unlike
        /// color and font it has no related-property form.
        /// </summary>
        public Type BackgroundImageResourceType { get; set; }

        public string BackgroundImageName { get; set; }

        /// <exclude />
        public UIBackgroundImageAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class UIColorAttribute : Attribute, IUIColorAttribute, IUIStyleAttribute
    {
        /// <summary>
        /// Only UIColorAttribute and the combined attribute may also be placed on methods, per
        /// their AttributeUsage.
        /// </summary>
        public string Color { get; set; }

        [RelatedProperty(typeof(UIColor), Suffix = "Color", IsOneWay = true)]
        public string ColorProperty { get; set; }

        /// <exclude />
        public UIColorAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UIFontAttribute : Attribute, IUIFontAttribute, IUIStyleAttribute
    {
        public string Font { get; set; }

        /// <summary>
        /// FontWeight and FontSize read as the enum default and 0 when not set, and no flag tells
        /// an unset value from an explicit one.
        /// </summary>
        public UIFontWeight FontWeight { get; set; }

        /// <exclude />
        public double FontSize { get; set; }

        [RelatedProperty(typeof(UIFont), Suffix = "Font", IsOneWay = true)]
        public string FontProperty { get; set; }

        /// <exclude />
        public UIFontAttribute() { }
    }

    /// <exclude />
    [Obsolete("Please use this attributes instead: UIFontAttribute, UIColorAttribute, UIBackgroundColorAttribute.")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class UIStyleAttribute : UIAttribute, IUIFontAttribute, IUIStyleAttribute, IUIColorAttribute, IUIBackgroundColorAttribute, IUIBackgroundImageAttribute
    {
        public string Font { get; set; }

        public UIFontWeight FontWeight { get; set; }

        /// <exclude />
        public double FontSize { get; set; }

        [RelatedProperty(typeof(UIFont), Suffix = "Font", IsOneWay = true)]
        public string FontProperty { get; set; }

        public string Color { get; set; }

        [RelatedProperty(typeof(UIColor), Suffix = "Color", IsOneWay = true)]
        public string ColorProperty { get; set; }

        public string BackgroundColor { get; set; }

        [RelatedProperty(typeof(UIColor), Suffix = "BackgroundColor", IsOneWay = true)]
        public string BackgroundColorProperty { get; set; }

        /// <summary>
        /// On the combined attribute the image settings are hidden from code completion but stay
        /// settable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type BackgroundImageResourceType { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string BackgroundImageName { get; set; }

        /// <exclude />
        public UIStyleAttribute() { }
    }
}
