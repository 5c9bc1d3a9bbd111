using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>The controller of the source positions to choose from (<see cref="DocumentGeneratingListVM"/>): a list's commands.</summary>
    public class DocumentGeneratingListController : ListController
    {
    }
}
