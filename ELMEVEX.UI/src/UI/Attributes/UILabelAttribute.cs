/*
 * Property attribute for a label: visibility, which starts as true, plus text, link and color,
 * each given directly or by property name, with optional provider types for the name and the link.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UILabelAttribute : Attribute
    {
        public UILabelAttribute()
        {
            Show = true;
        }

        public bool Show { get; set; }

        public string Text { get; set; }

        public virtual string TextProperty { get; set; }

        public virtual Type NameProviderType { get; set; }

        public string Link { get; set; }

        public string LinkCommandName { get; set; }

        public virtual string LinkProperty { get; set; }

        public virtual Type LinkProviderType { get; set; }

        public string Color { get; set; }

        public string ColorProperty { get; set; }

        /// <summary>
        /// Both provider methods create a new instance of the configured type on each call and
        /// return null when no type is set.
        /// </summary>
        public virtual IDisplayProvider GetNameDisplayProvider() =>
            NameProviderType != null ? (IDisplayProvider)Activator.CreateInstance(NameProviderType) : null;

        public virtual ILinkProvider GetLinkProvider() =>
            LinkProviderType != null ? (ILinkProvider)Activator.CreateInstance(LinkProviderType) : null;
    }
}
