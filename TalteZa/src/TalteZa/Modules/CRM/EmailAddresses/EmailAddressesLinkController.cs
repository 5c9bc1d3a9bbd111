/*
 * Route handler for e-mail address links. Show opens one address card by id, and List opens a
 * dialog of the addresses that belong to the record given by its data type and id.
 */
using Vendo.API.DTO;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.EmailAddresses
{
    [LinkController("/crm/emailaddresses")]
    public class EmailAddressesLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<EmailAddress>(id, null);
        }

        public void List(int connectedObjectDatatype, int connectedObjectId)
        {
            VendoUIManager.ShowDialog(new EmailAddressesVM((TypDanychRekordu)connectedObjectDatatype, () => connectedObjectId));
        }
    }
}
