/*
 * Handles the Save action for adding a phone number to the device contacts. It opens the
 * add-contact dialog prefilled with the number, contact name and company name. It then looks up
 * device contacts for that number and closes the screen with a true result only when at least one
 * match exists. Any exception is shown through UIManager.
 */
namespace TalteZa.Modules.CRM.PhoneNumbers.Controllers
{
    using System;
    using Resources;
    using TalteZa.Device;
    using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
    using TalteZa.UI.Controllers;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;
    using Allaren.Framework;
    using Allaren.UI;

    [UINavigationMenu("Save")]
    public class AddContactController : TalteZaBaseController
    {
        [UIAction(Behavior = UIActionBehavior.Default)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        public async void Save(AddContactVM vm)
        {
            try
            {
                var service = VendoDependencyManager.Get<IContactsService>();
                await service.ShowAddContactDialog(vm.Number, vm.ConnectedObject.Model.ContactName, vm.ConnectedObject.Model.CompanyName);

                var currentContacts = service.GetContacts(vm.Number);
                // A null result makes the comparison false, so the screen stays open.
                if (currentContacts?.Length > 0)
                {
                    VendoUIManager.Close(this, true);
                }
            }
            catch (Exception e)
            {
                UIManager.ShowException(this, e);
            }
        }
    }
}
