/*
 * Marks a property as a web source. SourceType is fixed by the constructor. Script object and base
 * URL can come from related property names. AllowNavigation starts true through its initializer,
 * matching its DefaultValue metadata.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIWebSourceAttribute : UIDataTypeAttribute
    {
        public UIWebSourceType SourceType { get; }
        [RelatedProperty(IsOneWay = true)]
        public string ScriptObjectProperty { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string BaseUrl { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [RelatedProperty(typeof(string), IsOneWay = true)]
        public string BaseUrlProperty { get; set; }
        [DefaultValue(true)]
        public bool AllowNavigation { get; set; } = true;

        /// <summary>
        /// Leaves SourceType at default(UIWebSourceType).
        /// </summary>
        public UIWebSourceAttribute() { }
        public UIWebSourceAttribute(UIWebSourceType sourceType)
        {
            SourceType = sourceType;
        }
    }
}
