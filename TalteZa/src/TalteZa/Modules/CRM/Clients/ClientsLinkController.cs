/*
 * Opens the client card for the given id when a link on the CRM clients route is followed, with no
 * extra argument.
 */
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;

namespace TalteZa.Modules.CRM.Clients
{
    [LinkController("/crm/clients")]
    public class ClientsLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<Client>(id, null);
        }
    }
}
