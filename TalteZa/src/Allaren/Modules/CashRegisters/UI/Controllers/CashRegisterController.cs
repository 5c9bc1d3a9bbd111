using Allaren.Modules.CashRegisters.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CashRegisters.UI.Controllers
{
    /// <summary>The controller of the cash document card (<see cref="CashRegisterVM"/>): Ok and Apply save the deposit or withdrawal.</summary>
    public class CashRegisterController : EntityEditableController<CashRegisterVM, TalteZa.Entities.CashRegister>
    {
    }
}
