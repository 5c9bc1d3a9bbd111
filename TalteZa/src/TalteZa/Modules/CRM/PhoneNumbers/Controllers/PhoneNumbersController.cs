/*
 * Adds actions to the phone-number list. Call and Text act on the focused list item and pass its
 * id, connected-object data type and number to CommunicationManager. Add opens a dialog for a new
 * PhoneNumber that is tied to the list's connected object, and refreshes the list when the dialog
 * calls back.
 */
namespace TalteZa.Modules.CRM.PhoneNumbers.Controllers
{
    using Allaren.UI.ViewModels;
    using TalteZa.Entities;
    using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
    using TalteZa.UI.Controllers;
    using ELMEVEX;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;
    using Allaren.Framework;
    using Allaren.UI;
    using Vendo.API.DTO;

    [UINavigationMenu("Add")]
    public class PhoneNumbersController : ListEntityController<PhoneNumber>
    {
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Call))]
        [UIStyle(BackgroundColor = "Green")]
        [UIAction(ContextMember = "Items", IsPrimary = true, Order = 0)]
        public void Call(PhoneNumbersVM vm)
        {
            var item = vm.FocusedItem as PhoneNumbersItemVM;
            // The stored integer data type is cast to the TypDanychRekordu enum that
            // CommunicationManager takes.
            CommunicationManager.Call(item.Model.Id, (TypDanychRekordu)item.Model.Model.ConnectedObjectDataType, item.Model.Model.Number);
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Sms))]
        [UIStyle(BackgroundColor = "Orange")]
        [UIAction(ContextMember = "Items", IsPrimary = true, Order = 1)]
        public void Text(PhoneNumbersVM vm)
        {
            var item = vm.FocusedItem as PhoneNumbersItemVM;
            // Same arguments as Call; only the CommunicationManager method differs.
            CommunicationManager.SendSms(item.Model.Id, (TypDanychRekordu)item.Model.Model.ConnectedObjectDataType, item.Model.Model.Number);
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        public void Add(ListVM model)
        {
            var vm = model as PhoneNumbersVM;
            // Add receives the base ListVM and does nothing unless the list is a PhoneNumbersVM.
            if (vm != null)
            {
                // The new entity copies the connected object's type and id from the list, so the
                // new number is linked to the object the list shows.
                VendoUIManager.ShowDialog(new PhoneNumberVM(new PhoneNumber()
                {
                    ConnectedObjectDataType = (int)vm.ConnectedObjectDatatype,
                    ConnectedObjectID = vm.ConnectedObjectId
                }), callback: (x) =>
                {
                    // The refresh runs whatever result the dialog passes as x.
                    model.Refresh();
                });
            }
        }
    }
}
