/*
 * Menu entry that stores its action as a command result. Each delegate overload converts the
 * delegate to UIAction with an explicit cast and forwards it to the constructor that takes a
 * command result, with or without an icon.
 */
using System;
using System.Threading.Tasks;

namespace FenraNix.UI
{
    public class UIMenuItem : UIMenuItemBase
    {
        /// <summary>
        /// Internal, so only code in this assembly reads the action in order to run it.
        /// </summary>
        internal IUICommandResult Action { get; }

        public UIMenuItem(string caption, Action action) : this(caption, (UIAction)action)
        {
        }
        public UIMenuItem(string caption, Func<Task> action) : this(caption, (UIAction)action)
        {
        }
        public UIMenuItem(string caption, Func<IUICommandResult?> action) : this(caption, (UIAction)action)
        {
        }
        public UIMenuItem(string caption, Func<Task<IUICommandResult?>> action) : this(caption, (UIAction)action)
        {
        }
        /// <summary>
        /// The action is stored as given, with no null check.
        /// </summary>
        public UIMenuItem(string caption, IUICommandResult action) : base(caption) => Action = action;

        public UIMenuItem(object? icon, string caption, Action action) : this(icon, caption, (UIAction)action)
        {
        }
        public UIMenuItem(object? icon, string caption, Func<Task> action) : this(icon, caption, (UIAction)action)
        {
        }
        public UIMenuItem(object? icon, string caption, Func<IUICommandResult?> action) : this(icon, caption, (UIAction)action)
        {
        }
        public UIMenuItem(object? icon, string caption, Func<Task<IUICommandResult?>> action) : this(icon, caption, (UIAction)action)
        {
        }
        public UIMenuItem(object? icon, string caption, IUICommandResult action) : base(icon, caption) => Action = action;
    }
}
