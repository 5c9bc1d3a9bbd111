/*
 * Describes the description shown for a property. It can be fixed text, a related property name,
 * or a provider type instantiated on request. Show starts as true. CustomText reads and writes the
 * same value as Description.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDescriptionAttribute : UIAttribute
    {
        [DefaultValue(true)]
        public bool Show { get; set; } = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseHtml { get; set; }

        public string Description { get; set; }

        [Obsolete("Please use Description instead.")]
        public string CustomText { get => Description; set => Description = value; }

        [RelatedProperty(typeof(string), Suffix = "Description", IsOneWay = true)]
        public virtual string DescriptionProperty { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Type DescriptionProviderType { get; set; }
        /// <summary>
        /// Creates a new instance on every call through Activator.CreateInstance, which needs a
        /// public parameterless constructor. Returns null when no type is set. The direct cast
        /// throws InvalidCastException if the type does not implement IDisplayProvider.
        /// </summary>
        public virtual IDisplayProvider GetDescriptionProvider()
        {
            return DescriptionProviderType != null
                ? (IDisplayProvider)Activator.CreateInstance(DescriptionProviderType)
                : null;
        }
    }
}
