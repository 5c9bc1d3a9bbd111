/*
 * Cash register operation kinds with opposite-signed values, 1 and -1, so the default value 0
 * names neither.
 */
using FenraNix.UI.Annotations;
using TalteZa.Resources;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    [UIDisplay(typeof(Names))]
    public enum eCashRegisterType
    {
        Contribution = 1,
        Draw = -1
    }
}
