/*
 * Kinds of record list. CreateList throws NotSupportedException for OrderPositions, Workstations
 * and Technology.
 */
namespace TalteZa.UI.Lists{

    public enum VendoListType {
        Clients,
        Articles,
        Events,
        Orders,
        OrderPositions,
        ApplicationShortcutsGroups,
        Workstations,
        Technology,
    }
}
