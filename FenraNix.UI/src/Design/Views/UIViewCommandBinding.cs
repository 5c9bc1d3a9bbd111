/*
 * Binds a button to a command by narrowing the base binding's control and menu item with casts.
 * ClickEventHandler stores the handler attached for that button.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewCommandBinding : UIViewCommandBindingBase
    {
        // Properties

        public IButton Control => (IButton)base.Control;
        public IUICommand Command => (IUICommand)MenuItem;

        // Helpers

        internal EventHandler ClickEventHandler;

        /// <summary>
        /// The parameter types guarantee that the casts in Control and Command succeed.
        /// </summary>
        public UIViewCommandBinding(IButton control, IUICommand menuItem) : base(control, menuItem)
        {
        }

        public override string ToString()
        {
            return string.Format("{0} <- {1}", Control, Command);
        }
    }
}
