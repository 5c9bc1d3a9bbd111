/*
 * Data-type attribute for a web source: a kind fixed at construction, the enum default if none is
 * given, a base URL given directly or by property name, a script object property and a navigation
 * flag.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UIWebSourceAttribute : UIDataTypeAttribute
    {
        public UIWebSourceAttribute()
        {
        }

        public UIWebSourceAttribute(UIWebSourceType sourceType)
        {
            SourceType = sourceType;
        }

        public UIWebSourceType SourceType { get; private set; }

        public string BaseUrl { get; set; }

        public string BaseUrlProperty { get; set; }

        public string ScriptObjectProperty { get; set; }

        public bool AllowNavigation { get; set; }
    }
}
