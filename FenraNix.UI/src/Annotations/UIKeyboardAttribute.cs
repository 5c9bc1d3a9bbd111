/*
 * Property attribute that holds an Enter-key behavior. The parameterless constructor leaves it at
 * default(UIKeyboardEnterBehavior).
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIKeyboardAttribute : UIAttribute
    {
        public UIKeyboardEnterBehavior EnterBehavior { get; }

        public UIKeyboardAttribute() { }
        public UIKeyboardAttribute(UIKeyboardEnterBehavior enterBehavior)
        {
            EnterBehavior = enterBehavior;
        }
    }
}
