/*
 * Gives a property a link, either as fixed text, as a related property name, or as a provider type
 * instantiated on request.
 */
using System;
using FenraNix.UI.Components;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UILinkAttribute : UIAttribute
    {
        public string Link { get; set; }

        [RelatedProperty(Suffix = "Link", IsOneWay = true)]
        public string LinkProperty { get; set; }

        public Type LinkProviderType { get; set; }
        /// <summary>
        /// Returns null when no type is set. Otherwise it creates a new instance per call, and the
        /// cast throws InvalidCastException for a type that is not an ILinkProvider.
        /// </summary>
        public virtual ILinkProvider GetLinkProvider()
        {
            return LinkProviderType != null
                ? (ILinkProvider)Activator.CreateInstance(LinkProviderType)
                : null;
        }
    }
}
