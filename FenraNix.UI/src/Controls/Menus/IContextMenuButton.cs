/*
 * Menu button that nests further buttons through its own Add and shows a shortcut string.
 */
namespace FenraNix.UI.Controls.Menus
{
    public interface IContextMenuButton : IButton, IMenuElement
    {
        string ShortcutKeyDisplayString { get; set; }

        void Add(IContextMenuButton item);
    }
}
