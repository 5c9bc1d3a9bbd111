using ELMEVEX.UI.Attributes;
using TalteZa.Modules.ObjectStatuses.ViewModels;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using TalteZa.UI.Views;
using TalteZa.UI.Views.Controls;
using TalteZa.UI.Views.Lists;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.ObjectStatuses.Controllers
{
    public class ObjectStatusesController : ListController
    {
    }
}
