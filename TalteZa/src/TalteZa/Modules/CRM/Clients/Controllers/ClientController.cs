/*
 * Commands for the client card: adding documents, events and people for the client, phone, SMS and
 * e-mail actions, address navigation and map, storing the device GPS position, and dialogs for
 * liabilities, receivers, phone numbers, e-mail addresses and tab filters. Each CanX method
 * supplies the status of the X command for the same ClientVM. Commands that add records refresh
 * the matching child list once the card they open is accepted. The m_canGetGps flag is held by the
 * controller instance and disables the GPS command while a lookup runs.
 */
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using System;
using Vendo.API.DTO;
using Allaren.Framework;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Modules.CRM.ClientPeople.ViewModels;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.EmailAddresses;
using TalteZa.Modules.CRM.PhoneNumbers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media.Logic;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using Allaren.UI;
using Xamarin.Forms;

namespace TalteZa.Modules.CRM.Clients.Controllers
{
    public class ClientController: EntityEditableController<ClientVM, Client>
    {
        /// <summary>
        /// Saving follows the general tab's CanWrite, and Ok and Apply both use this rule.
        /// </summary>
        protected IUICommandStatus CanSave(ClientVM vm) => CreateStatus(vm.General.CanWrite);

        public    IUICommandStatus CanOk(ClientVM vm)    => CanSave(vm);
        public    IUICommandStatus CanApply(ClientVM vm) => CanSave(vm);

        protected override void OnAccept(ClientVM vm)
        {
            base.OnAccept(vm);
        }

        [UIIcon(nameof(AppIcons.Documents))]
        public void AddDocument(ClientVM vm)
        {
            // Records the client's id and name under the Kontrahent type in ListLookupManager
            // before the document card opens. The Documents list is refreshed after the card is
            // accepted.
            ListLookupManager.Set(TypDanychRekordu.Kontrahent, vm.Model.Id, vm.Model.Name);
            CardManager.ShowCreateDocumentCard(kind  : null, 
                                               clientId: vm.Model.Id, 
                                               onOk: (document) => vm.Documents.Refresh());
        }   
        /// <summary>
        /// Needs a saved client and a readable documents tab.
        /// </summary>
        public IUICommandStatus CanAddDocument(ClientVM vm) =>
            CreateStatus(vm.Model.IsCreated() && vm.GroupDocumentsCanRead);

        [UIIcon(nameof(AppIcons.Tasks))]
        public void AddEvent(ClientVM vm)
        {
            ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.Kontrahent, vm.Model.Id, vm.Model.Name);
            int? entityId = vm.Model.Id;
            CardManager.ShowCreateEventCard(clientId: entityId, onOk: (x) => vm.Events.Refresh());
        }
        public IUICommandStatus CanAddEvent(ClientVM vm) =>
            CreateStatus(vm.Model.IsCreated() && vm.GroupEventsCanRead);

        public void AddClientPerson(ClientVM vm)
        {
            // An unsaved client passes id 0. The people list is refreshed only when the card
            // returns a person.
            CardManager.ShowCreateClientPersonCard(clientId: vm.Model.Id.GetValueOrDefault(), onOk: (person) => {
                person.WhenNotNull((t) => vm.People.Refresh());
            });
        }
        public IUICommandStatus CanAddClientPerson(ClientVM vm) =>
            CreateStatus(vm.Model.IsCreated() && vm.GroupPeopleCanRead);


        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Call))]
        public void Call(ClientVM vm)
        {
            CommunicationManager.Call(vm.Model.Id.Value, TypDanychRekordu.Kontrahent, vm.Model.PhoneNumber);
        }
        public IUICommandStatus CanCall(ClientVM vm) => CanPhoneActions(vm);

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Sms))]
        public void SendSms(ClientVM vm)
        {
            CommunicationManager.SendSms(vm.Model.Id.Value, TypDanychRekordu.Kontrahent, vm.Model.PhoneNumber);
        }
        public IUICommandStatus CanSendSms(ClientVM vm) => CanPhoneActions(vm);

        [UIBrowsable(false)]
        public void ShowPhoneNumbers(ClientVM vm)
        {
            // Saves before the dialog so Model.Id.Value is set when its lambda runs. The callback
            // reloads the model so that changed numbers appear on the card.
            Save(vm);
            VendoUIManager.ShowDialog(new PhoneNumbersVM(TypDanychRekordu.Client, () => vm.Model.Id.Value), 
                                      callback: (x) => vm.RefreshModel());
        }

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Email))]
        public void SendEmail(ClientVM vm)
        {
            CommunicationManager.SendEmail(vm.Model.Id.Value, TypDanychRekordu.Kontrahent, vm.Model.EmailAddress);
        }
        /// <summary>
        /// Unlike call and SMS, e-mail is not limited to phones. It needs a saved client and an
        /// e-mail address on the general tab.
        /// </summary>
        public IUICommandStatus CanSendEmail(ClientVM vm)
        {
            if (!vm.Model.IsCreated())
                return UICommandStatus.UnavailableStatus;
            if (string.IsNullOrEmpty(vm.General.EmailAddress))
                return UICommandStatus.UnavailableStatus;

            return UICommandStatus.AvailableStatus;
        }

        [UIBrowsable(false)]
        public void ShowEmailAddresses(ClientVM vm)
        {
            Save(vm);
            VendoUIManager.ShowDialog(new EmailAddressesVM(TypDanychRekordu.Client, () => vm.Model.Id.Value), 
                                      callback: (x) => vm.RefreshModel());
        }

        private bool CanPhoneActions(ClientPersonVM vm)
        {
            return !string.IsNullOrEmpty(vm.PhoneNumber);
        }

        /// <summary>
        /// Set to false when a GPS lookup starts, and back to true on every exit path of
        /// GetDataAsync.
        /// </summary>
        private bool m_canGetGps = true;

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Navigation))]
        public void Navigate(ClientVM vm)
        {
            IGeolocationService service = VendoDependencyManager.Get<IGeolocationService>();
            var addressData = vm.General.GetAddressData();
            service.OpenMap(addressData);
        }
        /// <summary>
        /// Not available on iOS, or when the general tab holds no address.
        /// </summary>
        public IUICommandStatus CanNavigate(ClientVM vm) => CreateStatus(vm.General.HasAddress && AppContext.IsIos == false);

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Map))]
        public void ShowMap(ClientVM vm)
        {
            var addressData = vm.General.GetAddressData();
            // Stores the address text in General.Map.
            vm.General.Map = addressData.ToString();
        }

        public IUICommandStatus CanShowMap(ClientVM vm) => CreateStatus(vm.General.HasAddress);

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Gps))]
        public void GetGpsLocalization(ClientVM vm)
        {
            var service = VendoDependencyManager.Get<IGeolocationService>();

            // Runs as the second delegate after the progress step. Because it is async void, its
            // errors are caught here and posted to the UI instead of reaching the caller.
            async void GetDataAsync()
            {
                // When location permission is refused, the command is re-enabled at once and
                // nothing is saved.
                if (await MapManager.CheckPermissions() == false)
                {
                    m_canGetGps = true;
                    UIManager.Post(this, vm.RefreshView);
                    return;
                }

                LocationModel location = null;
                try
                {
                    // Any failure to read the position is swallowed and leaves location null,
                    // which the next block turns into a shown error.
                    location = await service.GetCurrentLocation();
                }
                catch (Exception)
                {
                }

                try
                {
                    if (location == null)
                        throw new Exception("Nie można pobrać danych o lokalizacji.");

                    // Declining the confirmation returns early, but finally still re-enables the
                    // command and refreshes the view.
                    if (await VendoUIManager.ShowConfirmation("", "Czy zapisać bieżącą lokalizację jako lokalizację kontrahenta?") == false)
                        return;

                    VendoUIManager.ShowActionLoading(this,
                                                     () =>
                                                     {
                                                         // Latitude is stored as X and longitude as Y, and
                                                         // the client is saved with SaveCore inside the
                                                         // loading action.
                                                         vm.Model.GpsLocalizationX = (decimal)location.Latitude;
                                                         vm.Model.GpsLocalizationY = (decimal)location.Longitude;
                                                         SaveCore(vm);
                                                     },
                                                     () =>
                                                     {
                                                         UIManager.ShowMessage(this, DataStateType.Saved, "Zapisano");
                                                     },
                                                     null);
                }
                catch (Exception e)
                {
                    UIManager.Post(this, () => UIManager.ShowException(this, e));
                }
                finally
                {
                    UIManager.Post(this, vm.RefreshView);
                    m_canGetGps = true;
                }
            }

            // The first delegate only posts the flag change to the UI thread, which disables the
            // command and refreshes the view.
            VendoUIManager.ShowQuickApiActionProgress(this, "Pobieranie informacji o lokalizacji", () =>
            {
                UIManager.Post(null, () =>
                {
                    m_canGetGps = false;
                    vm.RefreshView();
                });
            }, GetDataAsync, null);
        }
        /// <summary>
        /// Hidden when IsInVendo() is false for the model; otherwise available unless a lookup is
        /// in progress.
        /// </summary>
        public IUICommandStatus CanGetGpsLocalization(ClientVM vm)
        {
            if (vm.Model.IsInVendo())
            {
                if (m_canGetGps)
                    return UICommandStatus.AvailableStatus;

                return UICommandStatus.UnavailableStatus;
            }
            else
            {
                return UICommandStatus.UnavailableHiddenStatus;
            }
        }

        [UIBrowsable(false)]
        public void ShowLiabilitiesList(ClientVM vm)
        {
            VendoUIManager.ShowDialog(new ClientLiabilitiesVM(clientIdProvider: () => vm.Model.Id.Value), 
                                      callback: null);
        }
        public bool CanShowLiabilitiesList(ClientVM vm) => vm.Model.IsInVendo();

        public void ShowReceivers(ClientVM vm)
        {
            VendoUIManager.ShowDialog(new ClientReceiversVM(clientId: vm.Model.Id.Value), 
                                      callback: null);
        }
        /// <summary>
        /// Receivers need IsInVendo() to hold for the client and an online connection.
        /// </summary>
        public bool CanShowReceivers(ClientVM vm) => vm.Model.IsInVendo() && AppContext.IsOnline;

        public void ShowClientsPeopleFilters(ClientVM vm)
        {
            // Acts only when the active tab's model is a ClientPeopleVM; otherwise nothing happens
            // and the matching status is hidden.
            if ((GetActiveTab(vm)?.Item1 as ClientPeopleVM) is ClientPeopleVM tab)
            {
                tab.ShowFilter();
            }
        }

        public IUICommandStatus CanShowClientsPeopleFilters(ClientVM vm)
        {
            if ((GetActiveTab(vm)?.Item1 as ClientPeopleVM) is ClientPeopleVM tab)
            {
                return UICommandStatus.AvailableStatus;
            }

            return UICommandStatus.UnavailableHiddenStatus;
        }

        /// <summary>
        /// Maps the stored active tab name to its child model, with null or unknown names falling
        /// back to General. The tuple also carries the raw name. For example, "GroupPeople" gives
        /// (vm.People, "GroupPeople") and null gives (vm.General, null).
        /// </summary>
        private Tuple<TreeRelationModel, string> GetActiveTab(ClientVM vm)
        {
            TreeRelationModel model = null;
            var tab = vm.GroupTabsActiveTab;
            switch (vm.GroupTabsActiveTab)
            {
                case "GroupGeneral":
                    model = vm.General;
                    break;

                case "GroupArticles":
                    model = vm.Articles;
                    break;

                case "GroupDocuments":
                    model = vm.Documents;
                    break;

                case "GroupEvents":
                    model = vm.Events;
                    break;

                case "GroupPeople":
                    model = vm.People;
                    break;

                default:
                    model = vm.General;
                    break;

            }
            return Tuple.Create<TreeRelationModel, string>(model, tab);
        }

        /// <summary>
        /// Hidden on any device idiom other than phone. On a phone the command stays disabled until
        /// the client is saved and the general tab has a phone number.
        /// </summary>
        private IUICommandStatus CanPhoneActions(ClientVM vm)
        {
            if (Xamarin.Forms.Device.Idiom != TargetIdiom.Phone)
                return UICommandStatus.UnavailableHiddenStatus;

            if (!vm.Model.IsCreated())
                return UICommandStatus.UnavailableStatus;

            if (string.IsNullOrEmpty(vm.General.PhoneNumber))
                return UICommandStatus.UnavailableStatus;

            return UICommandStatus.AvailableStatus;
        }

        public void ShowDocumentsFilters(ClientVM vm) => vm.Documents.ShowFilter();
        /// <summary>
        /// Offered only while the documents tab is active and its list supports filtering; the
        /// events filter below uses the same rule.
        /// </summary>
        public IUICommandStatus CanShowDocumentsFilters(ClientVM vm) => CreateStatus(vm.GroupTabsActiveTab == "GroupDocuments" && vm.Documents.SupportFilter);

        public void ShowEventsFilters(ClientVM vm) => vm.Events.ShowFilter();
        public IUICommandStatus CanShowEventsFilters(ClientVM vm) => CreateStatus(vm.GroupTabsActiveTab == "GroupEvents" && vm.Events.SupportFilter);
    }
}
