/*
 * Repeatable property attribute that pairs a control event name with a command name; both are
 * stored as given and fixed after construction.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UIEditorCommandBindingAttribute : Attribute
    {
        public UIEditorCommandBindingAttribute(string controlEventName, string commandName)
        {
            ControlEventName = controlEventName;
            CommandName = commandName;
        }

        public string ControlEventName { get; }

        public string CommandName { get; }
    }
}
