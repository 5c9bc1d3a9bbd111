/*
 * Repeatable property attribute holding one named editor setting and its value; the name must not
 * be null or whitespace.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using ELMEVEX.Utils;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UIEditorSettingAttribute : Attribute
    {
        public UIEditorSettingAttribute(string name, object value)
        {
            Guard.ArgumentNotNullOrWhiteSpace(name, nameof(name));

            Name = name;
            Value = value;
        }

        /// <summary>
        /// Adding the name to TypeId keeps settings with different names apart.
        /// </summary>
        public override object TypeId => typeof(UIEditorSettingAttribute).FullName + "|" + Name;

        public string Name { get; }

        public object Value { get; }
    }
}
