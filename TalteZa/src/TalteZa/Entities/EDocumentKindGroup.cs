/*
 * Groups of document kinds, explicitly numbered 0 to 2.
 */
using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    public enum EDocumentKindGroup
    {
        Sale = 0,
        Purchase = 1,
        Warehouse = 2,
    }
}
