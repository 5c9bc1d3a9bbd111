/*
 * Data-type attribute, at most one per property, that describes static display: a type, text and a
 * link given directly, by property name or by provider type, plus horizontal alignment. Both
 * constructors set UseRelatedProperties to true.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UIStaticAttribute : UIDataTypeAttribute
    {
        UIStaticType _type;

        public UIStaticAttribute()
        {
            UseRelatedProperties = true;
        }

        public UIStaticAttribute(UIStaticType type)
        {
            _type = type;
            UseRelatedProperties = true;
        }

        public bool UseRelatedProperties { get; set; }

        /// <summary>
        /// Virtual wrapper over _type, which the typed constructor fills; the parameterless
        /// constructor leaves the enum default.
        /// </summary>
        public virtual UIStaticType Type
        {
            get => _type;
            set => _type = value;
        }

        public virtual string TextProperty { get; set; }

        public virtual Type TextProviderType { get; set; }

        public virtual string Link { get; set; }

        public virtual string LinkCommandName { get; set; }

        public virtual string LinkProperty { get; set; }

        public virtual Type LinkProviderType { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Alignment reads and writes the same stored value as HorizontalAlignment, and
        /// HasAlignment compares that value with UIAlignment.Default.
        /// </summary>
        public UIAlignment Alignment { get => HorizontalAlignment; set => HorizontalAlignment = value; }

        public bool HasAlignment => HorizontalAlignment != UIAlignment.Default;

        public virtual IDisplayProvider GetTextDisplayProvider() =>
            TextProviderType != null ? (IDisplayProvider)Activator.CreateInstance(TextProviderType) : null;

        public virtual ILinkProvider GetLinkProvider() =>
            LinkProviderType != null ? (ILinkProvider)Activator.CreateInstance(LinkProviderType) : null;
    }
}
