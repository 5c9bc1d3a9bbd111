/*
 * Commands for a client person card: saving through the Ok, Apply and Synchronize menu, phone, SMS
 * and e-mail actions, and dialogs that edit the person's phone numbers and e-mail addresses. Each
 * CanX method gives the status of the matching X command for the same view model. The
 * communication commands read vm.Model.Id.Value, so they require a saved person.
 */
namespace TalteZa.Modules.CRM.ClientPeople.Controllers
{
    using Allaren.Framework;
    using Allaren.API.DTO;
    using TalteZa.Entities;
    using TalteZa.Modules.CRM.ClientPeople.ViewModels;
    using TalteZa.Modules.CRM.EmailAddresses;
    using TalteZa.Modules.CRM.PhoneNumbers;
    using TalteZa.Modules.Documents.Logic;
    using TalteZa.UI.Controllers;
    using Allaren.UI;
    using Allaren.UI.ViewModels;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;

    [UINavigationMenu(nameof(Ok), nameof(Apply), nameof(Synchronize))]
    public class ClientPersonController : EntityEditableController<ClientPersonVM, ClientPerson>
    {
        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Call))]
        public void Call(ClientPersonVM vm) => CommunicationManager.Call(vm.Model.Id.Value, TypDanychRekordu.BazaPodmiotow, vm.PhoneNumber);
        public IUICommandStatus CanCall(ClientPersonVM vm) => this.CanPhoneActions(vm);

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Sms))]
        public void SendSms(ClientPersonVM vm) => CommunicationManager.SendSms(vm.Model.Id.Value, TypDanychRekordu.BazaPodmiotow, vm.PhoneNumber);
        public IUICommandStatus CanSendSms(ClientPersonVM vm) => this.CanPhoneActions(vm);

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Email))]
        public void SendEmail(ClientPersonVM vm) => CommunicationManager.SendEmail(vm.Model.Id.Value, TypDanychRekordu.BazaPodmiotow, vm.EmailAddress);
        /// <summary>
        /// E-mail is not tied to the device type, unlike call and SMS; it is disabled only when the
        /// person has no e-mail address.
        /// </summary>
        public IUICommandStatus CanSendEmail(ClientPersonVM vm)
        {
            if (string.IsNullOrEmpty(vm.EmailAddress))
            {
                return UICommandStatus.UnavailableStatus;
            }

            return UICommandStatus.AvailableStatus;
        }

        [UIBrowsable(false)]
        public void ShowPhoneNumbers(ClientPersonVM vm)
        {
            // Saves first so the person has an Id when the dialog's id lambda runs. The callback
            // reloads the model so that changed numbers show on the card.
            this.Save(vm);
            AllarenUIManager.ShowDialog(new PhoneNumbersVM(TypDanychRekordu.PersonContact, () => vm.Model.Id.Value), callback: (r) => vm.RefreshModel());
        }

        [UIBrowsable(false)]
        public void ShowEmailAddresses(ClientPersonVM vm)
        {
            // Same save-then-reload sequence as ShowPhoneNumbers, applied to e-mail addresses.
            this.Save(vm);
            AllarenUIManager.ShowDialog(new EmailAddressesVM(TypDanychRekordu.PersonContact, () => vm.Model.Id.Value), callback: (r) => vm.RefreshModel());
        }

        /// <summary>
        /// Call and SMS are hidden on any device idiom other than phone. On a phone they are
        /// disabled while the person has no number.
        /// </summary>
        private IUICommandStatus CanPhoneActions(ClientPersonVM vm)
        {
            if (Xamarin.Forms.Device.Idiom != Xamarin.Forms.TargetIdiom.Phone)
            {
                return UICommandStatus.UnavailableHiddenStatus;
            }

            if (string.IsNullOrEmpty(vm.PhoneNumber))
            {
                return UICommandStatus.UnavailableStatus;
            }

            return UICommandStatus.AvailableStatus;
        }
    }
}
