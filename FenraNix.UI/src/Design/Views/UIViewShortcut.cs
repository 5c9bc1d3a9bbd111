/*
 * Binds a key to either a command or a context menu source. Each constructor requires its own
 * target and leaves the other null, so exactly one of Command and Menu is set.
 */
using System;
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.Design.Views
{
    public class UIViewShortcut
    {
        // Properties

        public UIKey Key { get; }
        public IUICommand Command { get; }
        public ContextMenuSource Menu { get; }

        // Ctor

        public UIViewShortcut(UIKey key, IUICommand command)
        {
            Key = key;
            Command = command ?? throw new ArgumentNullException(nameof(command));
        }
        public UIViewShortcut(UIKey key, ContextMenuSource menu)
        {
            Key = key;
            Menu = menu ?? throw new ArgumentNullException(nameof(menu));
        }
    }
}
