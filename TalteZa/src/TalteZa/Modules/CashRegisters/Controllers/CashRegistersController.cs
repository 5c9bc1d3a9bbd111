/*
 * A list controller for CashRegister entities that declares no members and relies on
 * ListEntityController<CashRegister> for its behavior.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    public class CashRegistersController : ListEntityController<CashRegister>
    {
    }
}
