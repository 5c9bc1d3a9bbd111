using Allaren.Modules.Documents.UI.ViewModels.Draft;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers.Draft
{
    /// <summary>The controller of a draft's position card (<see cref="DocumentDraftPositionVM"/>): Ok and Apply save the position.</summary>
    public class DocumentDraftPositionController : EntityEditableController<DocumentDraftPositionVM, TalteZa.Entities.DocumentPosition>
    {
    }
}
