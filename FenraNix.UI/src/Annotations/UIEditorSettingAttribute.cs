/*
 * Obsolete name for UIControlSettingAttribute. It passes name and value straight to the base and
 * allows several instances per target.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Annotations
{
    [Obsolete("Please use UIControlSettingAttribute instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public class UIEditorSettingAttribute : UIControlSettingAttribute
    {
        public UIEditorSettingAttribute(string name, object value) : base(name, value) { }
    }
}
