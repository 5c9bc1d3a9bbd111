/*
 * Supplies the card commands of a single client person. They call or text the person's phone
 * number, e-mail their address, and open the dialogs that edit the person's phone numbers and
 * e-mail addresses. Call and SMS share one availability check: it hides them on non-phone devices
 * and disables them when no number is set. The two dialog commands save the card first, because
 * the dialog is keyed by vm.Model.Id.Value. Afterwards they refresh the model so the card re-reads
 * its phone and e-mail fields.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API.DTO;
using Allaren.Helpers;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.UI.ViewModels;
using Allaren.Modules.CRM.EmailAddresses.UI.ViewModels;
using Allaren.Modules.CRM.PhoneNumbers.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.ClientPeople.UI.Controllers
{
    public class ClientPersonController : EntityEditableController<ClientPersonVM, ClientPerson>
    {
        #region Commands

        [UICommand("PhoneNumber", UICommandSection.Table, 18)]
        [DisplayName("Zadzwoń")]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Call))]
        public async Task Call(ClientPersonVM vm)
        {
            // Model.Id.Value throws InvalidOperationException for a person without an id. The id
            // and the record type CzlowiekKlienta identify the record the call belongs to.
            CommunicationManager.Call(vm.Model.Id.Value, TypDanychRekordu.CzlowiekKlienta, vm.PhoneNumber);
        }

        public IUICommandStatus CanCall(ClientPersonVM vm)
        {
            return CanPhoneActions(vm);
        }

        [UICommand("PhoneNumber", UICommandSection.Table, 23)]
        [DisplayName("Wyślij SMS")]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Sms))]
        public async Task SendSms(ClientPersonVM vm)
        {
            CommunicationManager.SendSms(vm.Model.Id.Value, TypDanychRekordu.CzlowiekKlienta, vm.PhoneNumber);
        }

        public IUICommandStatus CanSendSms(ClientPersonVM vm)
        {
            return CanPhoneActions(vm);
        }


        [UICommand("EmailAddress", UICommandSection.Table, 28)]
        [DisplayName("Wyślij E-mail")]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Email))]
        public async Task SendEmail(ClientPersonVM vm)
        {
            CommunicationManager.SendEmail(vm.Model.Id.Value, TypDanychRekordu.CzlowiekKlienta, vm.EmailAddress);
        }

        public IUICommandStatus CanSendEmail(ClientPersonVM vm)
        {
            // Unlike the phone commands, e-mail does not depend on the device type. An empty or
            // null address only disables it and never hides it.
            if (string.IsNullOrEmpty(vm.EmailAddress))
                return UICommandStatus.Unavailable;

            return UICommandStatus.Available;
        }

        [UICommand(UICommandSection.None, UIKey.None, 33)]
        public async Task ShowPhoneNumbers(ClientPersonVM vm)
        {
            await Save(vm);
            // The dialogs use the record type PersonContact, not CzlowiekKlienta as the
            // communication commands do. The id is handed over as a lambda, so it is read when the
            // dialog calls it, after Save has run.
            await VendoUIManager.ShowDialogAsync(new PhoneNumbersVM(TypDanychRekordu.PersonContact, () => vm.Model.Id.Value));
            vm.RefreshModel();
        }

        [UICommand(UICommandSection.None, UIKey.None, 41)]
        public async Task ShowEmailAddresses(ClientPersonVM vm)
        {
            await Save(vm);
            await VendoUIManager.ShowDialogAsync(new EmailAddressesVM(TypDanychRekordu.PersonContact, () => vm.Model.Id.Value));
            vm.RefreshModel();
        }

        private IUICommandStatus CanPhoneActions(ClientPersonVM vm)
        {
            // The device check comes first, so on a non-phone device both commands are hidden
            // whatever the number is.
            if (!VendoAppPlatform.Current.IsPhoneDevice)
                return UICommandStatus.UnavailableHidden;

            if (string.IsNullOrEmpty(vm.PhoneNumber))
                return UICommandStatus.Unavailable;

            return UICommandStatus.Available;
        }

        #endregion
    }
}
