/*
 * Construction structure types numbered 0 to 4, marked UIDisplay with Resources.Names.
 */
using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum EConstructionStructureType
    {
        Stock = 0,
        Product = 1,
        Element = 2,
        Cooperation = 3,
        CooperativeProduction = 4
    }
}
