/*
 * Adds no members of its own, so its behavior is whatever ListController provides.
 */
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CashRegisters.Controllers
{
    public class CashRegisterCurrentStateController : ListController
    {

    }
}
