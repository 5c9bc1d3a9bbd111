/*
 * Routes links under /crm/clientpeople to the client person card, opening it by id with no close
 * callback.
 */
using Allaren.Logic;
using TalteZa.Entities;

namespace TalteZa.Modules.CRM.ClientPeople
{
    using TalteZa.Modules.Documents.Logic;

    [LinkController("/crm/clientpeople")]
    public class ClientPeopleLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<ClientPerson>(id, null);
        }
    }
}
