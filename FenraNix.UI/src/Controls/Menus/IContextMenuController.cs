/*
 * Holds a settable ContextMenuSource next to a BeginEdit and EndEdit pair.
 */
namespace FenraNix.UI.Controls.Menus
{
    public interface IContextMenuController
    {
        ContextMenuSource Source { get; set; }

        void BeginEdit();
        void EndEdit();
    }
}
