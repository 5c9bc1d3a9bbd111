/*
 * A repeatable attribute for a property or class that carries one named control setting and its
 * value.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
    public class UIControlSettingAttribute : UIAttribute
    {
        #region Properties

        public override object TypeId => typeof(UIControlSettingAttribute).FullName + "|" + Name;

        public string Name { get; }
        public object Value { get; }

        #endregion
        #region Constructors

        public UIControlSettingAttribute(string name, object value)
        {
            // The name also forms the TypeId that keeps repeated settings apart, so Guard rejects
            // a null or whitespace name. The value may be anything, including null.
            Guard.ArgumentNotNullOrWhiteSpace(name, nameof(name));

            Name = name;
            Value = value;
        }

        #endregion
    }
}
