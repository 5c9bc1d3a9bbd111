/*
 * Order realization states from 0 to 4, plus Unspecified, which is declared last but has the
 * lowest value, -1.
 */
using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum OrderRealizationState
    {
        Preplanned = 0,
        Planned = 1,
        Executed = 2,
        Cancelled = 3,
        Suspended = 4,
        Unspecified = -1
    }
}
