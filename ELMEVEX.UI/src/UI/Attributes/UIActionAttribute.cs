namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public class UIActionAttribute : Attribute
    {
        public int Order { get; set; } = 10000;

        [Obsolete]
        public string Group { get; set; }

        public bool IsPrimary { get; set; }

        public string ContextMember { get; set; }

        public object Shortcut { get; set; }

        public UIActionBehavior Behavior { get; set; }

        // This should be method name that returns bool - if it returns true, than command is enabled:
        public string StatusMethod { get; set; }

        // It allows to have a dynamic DisplayName (for example for Drilldown on dataModel)
        public string DisplayNameMethod { get; set; }

        public string ImageMethod { get; set; }
    }
}
