/*
 * A list controller for Settlement entities that declares no members of its own.
 */
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    public class PaymentSettlementsController : ListEntityController<Entities.Settlement>
    {
    }
}
