/*
 * Property attribute whose only constructor takes a control property name, which is stored
 * unchanged and is read-only afterwards.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UIControlInstanceAttribute : Attribute
    {
        public UIControlInstanceAttribute(string controlProperty)
        {
            ControlProperty = controlProperty;
        }

        public string ControlProperty { get; }
    }
}
