/*
 * Two payment states with UI display metadata: Paid is 0 and NotPaid is 1.
 */
using FenraNix.UI.Annotations;
using TalteZa.Resources;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIDisplay(typeof(Names))]
    public enum ePaymentStatus
    {
        Paid,
        NotPaid
    }
}
