/*
 * Turns a method into a UI command and records how it is shown: a context member, section,
 * shortcut, behavior, order, color, and the names of methods that supply status, display name and
 * icon. Most constructors take the order from CallerLineNumber, so commands on one class are
 * ordered as their attributes are written. The overload taking a context member, section and
 * behavior requires an explicit order instead. ContextMember, Section and Behavior have no setter,
 * so only a constructor can give them a value.
 */
using System;
using System.Runtime.CompilerServices;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UICommandAttribute : UIAttribute
    {
        #region Fields

        /// <summary>
        /// This is nullable so an unset value can be told apart from an explicit false. IsForWindow
        /// reads null as false, and HasIsForWindow reports whether a value was ever assigned.
        /// </summary>
        private bool? _isForWindow;

        #endregion
        #region Properties

        public string ContextMember { get; }

        public UICommandSection Section { get; }
        public UIKey Shortcut { get; set; }
        public UICommandBehavior Behavior { get; }

        public int Order { get; set; }
        public string StatusMethod { get; set; }
        public string DisplayNameMethod { get; set; }
        public string IconMethod { get; set; }
        public string Color { get; set; }
        public bool OnTask { get; set; }
        public bool IsForWindow { get => _isForWindow.GetValueOrDefault(); set => _isForWindow = value; }
        public bool HasIsForWindow => _isForWindow != null;
        public object Subgroup { get; set; }

        /// <summary>
        /// Marked obsolete with error set to true, so any use fails to compile; it only forwards to
        /// IconMethod.
        /// </summary>
        [Obsolete("Please use IconMethod instead", true)]
        public string ImageMethod { get => IconMethod; set => IconMethod = value; }

        #endregion
        #region Constructors

        public UICommandAttribute([CallerLineNumber] int order = -1)
        {
            Order = order;
        }
        public UICommandAttribute(UIKey shortcut, [CallerLineNumber] int order = -1)
        {
            Shortcut = shortcut;
            Order = order;
        }
        public UICommandAttribute(UICommandBehavior behavior, UIKey shortcut = UIKey.None, [CallerLineNumber] int order = -1)
        {
            Behavior = behavior;
            Shortcut = shortcut;
            Order = order;
        }
        public UICommandAttribute(UICommandSection section, UIKey shortcut = UIKey.None, [CallerLineNumber] int order = -1)
        {
            Section = section;
            Shortcut = shortcut;
            Order = order;
        }
        public UICommandAttribute(UICommandSection section, UICommandBehavior behavior, UIKey shortcut = UIKey.None, [CallerLineNumber] int order = -1)
        {
            Behavior = behavior;
            Shortcut = shortcut;
            Section = section;
            Order = order;
        }

        public UICommandAttribute(string contextMember, [CallerLineNumber] int order = -1)
        {
            Order = order;
            ContextMember = contextMember;
        }
        public UICommandAttribute(string contextMember, UICommandSection section, [CallerLineNumber] int order = -1)
        {
            ContextMember = contextMember;
            Section = section;
            Order = order;
        }
        public UICommandAttribute(string contextMember, UICommandSection section, UICommandBehavior behavior, int order)
        {
            ContextMember = contextMember;
            Section = section;
            Behavior = behavior;
            Order = order;
        }
        public UICommandAttribute(string contextMember, UICommandSection section, UIKey shortcut, [CallerLineNumber] int order = -1)
        {
            ContextMember = contextMember;
            Section = section;
            Shortcut = shortcut;
            Order = order;
        }

        #endregion
    }
}
