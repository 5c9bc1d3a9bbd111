/*
 * Holds a keyboard key together with the command and the context menu model it is linked to.
 */
namespace FenraNix.UI.Design.ViewModels
{
    public class UISectionShortcut
    {
        // Properties

        public UIKey Shortcut { get; set; }
        public IUICommand Command { get; set; }
        public UIContextMenuModel Menu { get; set; }
    }
}
