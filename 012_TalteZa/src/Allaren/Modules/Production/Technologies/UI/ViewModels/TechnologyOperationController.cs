using Allaren.UI.Controllers;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationController : EntityEditableController<TechnologyOperationVM, TechnologyOperation>
    {

    }
}
