/*
 * Abstract pairing of a menu element control with the menu item it shows. Both are required and
 * fixed at construction, and subclasses expose them with narrower types.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public abstract class UIViewCommandBindingBase
    {
        // Properties

        public IMenuElement Control { get; }
        public IUIMenuItem MenuItem { get; }

        internal bool NeedClearOwnerOnViewRelease { get; set; }

        // Ctor

        protected UIViewCommandBindingBase(IMenuElement control, IUIMenuItem menuItem)
        {
            // Guard rejects a null control or menu item before either is stored.
            Guard.ArgumentNotNull(control, nameof(control));
            Guard.ArgumentNotNull(menuItem, nameof(menuItem));

            Control = control;
            MenuItem = menuItem;
        }
    }
}
