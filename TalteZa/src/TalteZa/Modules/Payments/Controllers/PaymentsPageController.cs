/*
 * List controller over all payment entities, with display names from the Names resources; its
 * constructor adds nothing.
 */
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Data.Repositories;
using Vendo.Entities;
using Allaren.Logic;
using Allaren.UI;
using TalteZa.Entities;
using Allaren.Data;
using TalteZa.UI.Controllers;
using Allaren.UI.ViewModels;
using TalteZa.Modules.Payments.ViewModels;
using TalteZa.Resources;

namespace TalteZa.Modules.Payments.Controllers
{
    [UIDisplay(typeof(Resources.Names))]
    public class PaymentsPageController : ListAllEntityController<TalteZa.Entities.Payments>
    {
        public PaymentsPageController()
        {
        }

    }
}
