/*
 * Empty list controller subclass for document order information.
 */
namespace TalteZa.Modules.Documents.ViewModels
{
    public class DocumentOrderInformationController : TalteZa.UI.Controllers.ListController
    {
        public DocumentOrderInformationController() { }
    }
}
