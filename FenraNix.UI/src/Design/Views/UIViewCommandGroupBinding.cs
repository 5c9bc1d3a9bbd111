/*
 * Binds a menu source group to a command group. The constructor's parameter types guarantee that
 * the narrowing casts in Control and Group succeed.
 */
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewCommandGroupBinding : UIViewCommandBindingBase
    {
        // Properties

        public MenuSourceGroup Control => (MenuSourceGroup)base.Control;
        public IUICommandGroup Group => (IUICommandGroup)MenuItem;

        // Ctors 

        public UIViewCommandGroupBinding(MenuSourceGroup control, IUICommandGroup menuItem) : base(control, menuItem)
        {
        }
    }
}
