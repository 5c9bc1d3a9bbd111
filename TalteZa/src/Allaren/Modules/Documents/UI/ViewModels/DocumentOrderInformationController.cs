/*
 * List controller for document order information, with nothing added to ListController.
 */
using Allaren.UI.Controllers;

namespace Allaren.Modules.Documents.UI.ViewModels
{
public class DocumentOrderInformationController : ListController
{
    public DocumentOrderInformationController()
    {

    }

}
}
