/*
 * Context menu that accepts IContextMenuButton entries through Add.
 */
namespace FenraNix.UI.Controls.Menus
{
    public interface IContextMenu
    {
        void Add(IContextMenuButton item);
    }
}
