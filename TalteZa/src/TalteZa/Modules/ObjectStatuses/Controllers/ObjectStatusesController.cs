/*
 * Empty list controller bound to the status history list; any behaviour it has comes from
 * ListController.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Modules.ObjectStatuses.ViewModels;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.ObjectStatuses.Controllers
{
    public class ObjectStatusesController : ListController
    {
    }
}
