/*
 * Holds the actions for a list of e-mail addresses attached to another record. One sends mail to
 * the focused address, and the other adds a new address bound to that record.
 */
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.Controllers;
using ELMEVEX.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.UI;
using Vendo.API;
using Vendo.API.DTO;

namespace TalteZa.Modules.CRM.EmailAddresses.Controllers
{
    [UINavigationMenu("Add")]
    public class EmailAddressesController : ListEntityController<TalteZa.Entities.EmailAddress>
    {
        [UIIcon(typeof(AppIcons), "Email"), UIStyle(BackgroundColor = nameof(Xamarin.Forms.Color.Green)), UIAction(ContextMember = nameof(EmailAddressesVM.Items), IsPrimary = true, Order = 0)]
        public void SendEmail(EmailAddressesVM vm)
        {
            var item = vm.FocusedItem as EmailAddressesItemVM;
            // Passes the address id, the owning record's data type cast to the enum, and the
            // address text to the communication manager.
            CommunicationManager.SendEmail(item.Model.Id, (TypDanychRekordu)item.Model.Model.ConnectedObjectDataType, item.Model.Model.Address);
        }

        [UIIcon(typeof(AppIcons), "Add")]
        public void Add(ListVM model)
        {
            // Only an EmailAddressesVM carries the owning record's type and id, so other lists do
            // nothing here. The new entity is pre-linked to that record, and the list refreshes
            // when the dialog closes.
            if (model is EmailAddressesVM vm)
                VendoUIManager.ShowDialog(new EmailAddressVM(new EmailAddress
                {
                    ConnectedObjectDataType = (int)vm.ConnectedObjectDatatype,
                    ConnectedObjectID = vm.ConnectedObjectId
                }), null, x => model.Refresh());
        }
    }
}
