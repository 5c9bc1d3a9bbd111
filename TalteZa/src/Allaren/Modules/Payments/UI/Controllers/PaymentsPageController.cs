/*
 * Page controller for TalteZa.Entities.Payments that adds nothing to ListAllEntityController.
 */
using Allaren.Modules.Payments.Data.Entities;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Payments.UI.Controllers
{
    public class PaymentsPageController : ListAllEntityController<TalteZa.Entities.Payments>
    {
    }
}
