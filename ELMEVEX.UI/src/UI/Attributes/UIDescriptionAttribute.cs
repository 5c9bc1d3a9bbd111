/*
 * Property attribute for a description given as fixed text, by property name or through a provider
 * type; Show starts as true.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDescriptionAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseHtml { get; set; }

        public string CustomText { get; set; }

        public bool Show { get; set; } = true;

        public virtual string DescriptionProperty { get; set; }

        public virtual Type DescriptionProviderType { get; set; }

        /// <summary>
        /// Creates a new provider on each call through the type's public parameterless constructor,
        /// returns null when no type is set, and the cast throws if the type is not an
        /// IDisplayProvider.
        /// </summary>
        public virtual IDisplayProvider GetDescriptionProvider() =>
            DescriptionProviderType != null ? (IDisplayProvider)Activator.CreateInstance(DescriptionProviderType) : null;
    }
}
