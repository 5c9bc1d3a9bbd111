/*
 * A repeatable property attribute that links a control event, by name, to a command name.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UIControlCommandBindingAttribute : UIAttribute
    {
        #region Properties

        /// <summary>
        /// Appending ControlEventName to the TypeId lets one property carry a binding for each
        /// event. Two bindings for the same event share a TypeId.
        /// </summary>
        public override object TypeId => typeof(UIControlCommandBindingAttribute).FullName + "|" + ControlEventName;

        public string ControlEventName { get; }
        public string CommandName { get; }

        #endregion
        #region Constructors

        public UIControlCommandBindingAttribute(string controlEventName, string commandName)
        {
            ControlEventName = controlEventName;
            CommandName = commandName;
        }

        #endregion
    }
}
