using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Clients.UI.Controllers
{
    /// <summary>
    /// The controller of the client's card (<see cref="ClientVM"/>): Ok and Apply save the client.
    /// </summary>
    public class ClientController : EntityEditableController<ClientVM, Client>
    {
    }
}
