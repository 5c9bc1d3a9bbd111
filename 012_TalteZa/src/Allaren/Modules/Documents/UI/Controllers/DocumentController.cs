using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.Controllers
{
    /// <summary>The controller of the document card (<see cref="DocumentVM"/>): Ok and Apply save the document.</summary>
    public class DocumentController : EntityEditableController<DocumentVM, TalteZa.Entities.Document>
    {
    }
}
