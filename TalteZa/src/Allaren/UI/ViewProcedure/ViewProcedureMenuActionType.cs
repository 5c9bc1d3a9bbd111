/*
 * Internal choice of where a menu action shows: the primary menu, the menu, or hidden.
 */
namespace Allaren.UI.ViewProcedure
{
    enum ViewProcedureMenuActionType
    {
        PrimaryMenu,
        Menu,
        Hidden
    }
}
