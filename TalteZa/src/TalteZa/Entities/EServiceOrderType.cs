/*
 * Service order types, with Unspecified at -1 and the others at 1 and 2.
 */
using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum EServiceOrderType
    {
        Unspecified = -1,
        SingleObject = 1,
        MultipleObject = 2
    }
}
