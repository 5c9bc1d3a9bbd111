/*
 * Configures a property's label: whether it shows, fixed or property-bound text, and fixed or
 * property-bound color. The obsolete link members and GetLinkProvider duplicate what
 * UILinkAttribute offers.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UILabelAttribute : UIAttribute
    {
        /// <summary>
        /// The [DefaultValue(true)] on Show is only metadata and does not set the value. These
        /// constructors are what make Show true, unless false is passed.
        /// </summary>
        public UILabelAttribute() => Show = true;
        public UILabelAttribute(bool show) => Show = show;

        [DefaultValue(true)]
        public bool Show { get; set; }
        public string Text { get; set; }
        [RelatedProperty(typeof(string), Suffix = "Label", IsOneWay = true)]
        public virtual string TextProperty { get; set; }

        public string Color { get; set; }
        [RelatedProperty(typeof(UIColor), Suffix = "LabelColor", IsOneWay = true)]
        public string ColorProperty { get; set; }

        /// <summary>
        /// Obsolete members are kept so older annotations still compile.
        /// </summary>
        [Obsolete("Please use UILinkAttribute instead.")]
        public string Link { get; set; }
        [Obsolete("Please use UILinkAttribute instead.")]
        public string LinkCommandName { get; set; }
        [Obsolete("Please use UILinkAttribute instead.")]
        public virtual string LinkProperty { get; set; }
        [Obsolete("Please use UILinkAttribute instead.")]
        public virtual Type LinkProviderType { get; set; }
        /// <summary>
        /// Same behavior as UILinkAttribute.GetLinkProvider: null with no type, and a new instance
        /// per call otherwise.
        /// </summary>
        [Obsolete("Please use UILinkAttribute instead.")]
        public virtual ILinkProvider GetLinkProvider()
        {
            return LinkProviderType != null
                ? (ILinkProvider)Activator.CreateInstance(LinkProviderType)
                : null;
        }
    }
}
