/*
 * Links a named event on a control object to either a command or an internal special action. A
 * link member and a link value can be added through fluent With methods. Every constructor first
 * runs the basic one, which looks the event up by name through EventUtils and throws at once if it
 * is missing. IsSpecialAction is true exactly when no command was given.
 */
using System;
using System.Reflection;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewControlEventBinding
    {
        public object Control { get; }
        public string ControlEventName { get; }
        public EventInfo ControlEvent { get; set; }
        public IUICommand Command { get; }
        internal SpecialActionsNames ActionName { get; }

        public bool IsSpecialAction => Command == null;

        internal Delegate EventDelegate { get; set; }
        public IPropertyDescriptor LinkMember { get; private set; }
        public object LinkValue { get; private set; }

        public UIViewControlEventBinding(object control, string controlEventName)
        {
            Guard.ArgumentNotNull(control, nameof(control));
            Guard.ArgumentNotNullOrEmpty(controlEventName, nameof(controlEventName));

            Control = control;
            ControlEventName = controlEventName;

            // An unknown event name throws ArgumentException that names the control type and
            // event.
            ControlEvent = EventUtils.GetEvent(control, controlEventName, false);
            if (ControlEvent == null)
                throw new ArgumentException($"Control event {control.GetType().Name}.{controlEventName} not fount");
        }
        /// <summary>
        /// Sets only ActionName; Command stays null, so IsSpecialAction is true.
        /// </summary>
        internal UIViewControlEventBinding(object control, string controlEventName, SpecialActionsNames actionName) : this(control, controlEventName)
        {
            ActionName = actionName;
        }
        /// <summary>
        /// The command must be non-null, so bindings built here never count as special actions.
        /// </summary>
        public UIViewControlEventBinding(object control, string controlEventName, IUICommand command) : this(control, controlEventName)
        {
            Command = command ?? throw new ArgumentNullException(nameof(command));
        }

        /// <summary>
        /// Returns the same instance so calls can chain, e.g. new UIViewControlEventBinding(c,
        /// "Click", cmd).WithLinkMember(m).WithLinkValue(v).
        /// </summary>
        public UIViewControlEventBinding WithLinkMember(IPropertyDescriptor linkMember)
        {
            LinkMember = linkMember;
            return this;
        }
        public UIViewControlEventBinding WithLinkValue(object value)
        {
            LinkValue = value;
            return this;
        }
    }
}
