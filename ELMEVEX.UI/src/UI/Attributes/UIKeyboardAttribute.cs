/*
 * Property attribute holding an Enter key behavior; the parameterless constructor leaves the enum
 * default, and the value is read-only afterwards.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UIKeyboardAttribute : Attribute
    {
        public UIKeyboardAttribute()
        {
        }

        public UIKeyboardAttribute(UIKeyboardEnterBehavior enterBehavior)
        {
            EnterBehavior = enterBehavior;
        }

        public UIKeyboardEnterBehavior EnterBehavior { get; }
    }
}
