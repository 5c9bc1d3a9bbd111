using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>The controller of the document position card (<see cref="DocumentPositionVM"/>): Ok and Apply save the position.</summary>
    public class DocumentPositionController : EntityEditableController<DocumentPositionVM, TalteZa.Entities.DocumentPosition>
    {
    }
}
