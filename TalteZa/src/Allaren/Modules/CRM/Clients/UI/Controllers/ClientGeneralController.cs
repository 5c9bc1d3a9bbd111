/*
 * Supplies the commands on a client's general view, grouped as address commands (navigate, show
 * the map, save the current GPS position) and contact commands (call, SMS, e-mail, and dialogs for
 * phone numbers, e-mail addresses and liabilities). Each command has a matching Can method that
 * returns its status, and the UI refreshes that status through vm.RefreshView. The GPS command and
 * its status method share m_canGetGps: it is cleared while a location fetch runs and set again on
 * the exit paths, so a second fetch cannot start during the first. The list dialogs save the
 * client before opening and reload the model after closing.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API.DTO;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Data.Constants;
using Allaren.Data.Entities.Core;
using Allaren.Data.Exceptions;
using Allaren.Data.Filters;
using Allaren.Data.Models;
using Vendo.Document.Logic;
using Allaren.Framework;
using Allaren.Helpers;
using Allaren.Modules.CRM.Clients.Data.AppModels.CRM;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.CRM.Clients.Logic;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.Data.Repositories;
using Allaren.Modules.CRM.ClientPeople.UI.Controllers;
using Allaren.Modules.CRM.ClientPeople.UI.ViewModels;
using Allaren.Modules.CRM.Discounts.Data.Entities;
using Allaren.Modules.CRM.EmailAddresses.Data.Entities;
using Allaren.Modules.CRM.EmailAddresses.UI.ViewModels;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Logic;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.Modules.CRM.Groups.Data.Entities;
using Allaren.Modules.CRM.Groups.Logic;
using Allaren.Modules.CRM.PhoneNumbers.Data.Entities;
using Allaren.Modules.CRM.PhoneNumbers.UI.ViewModels;
using Allaren.Modules.Documents.Components.ViewModels;
using Allaren.Modules.Documents.Data.AppModels;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.Modules.Media.Api;
using Allaren.Modules.Media.Data.Entities;
using Allaren.Modules.Media.Logic;
using Allaren.Modules.Media.UI.ViewModels;
using Allaren.Modules.Messages.Logic;
using Allaren.Modules.Messages.Notification;
using Allaren.Modules.Settings.Logic;
using Allaren.Modules.Warehouses.Logic;
using Allaren.Modules.Warehouses.UI.Controllers;
using Allaren.Modules.Warehouses.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Controllers;
using Client = TalteZa.Entities.Client;
using Allaren.Device;
using Allaren.Utils;
using Allaren.Device.Models;

namespace Allaren.Modules.CRM.Clients.UI.Controllers
{
    public class ClientGeneralController : EntityControllerBase<ClientVM, Client>
    {
        /// <summary>
        /// Shared by GetGpsLocalization and CanGetGpsLocalization; false only while a location
        /// fetch is in progress.
        /// </summary>
        private bool m_canGetGps = true;

        #region Commands

        #region Adres

        [UIIcon(typeof(AppIcons), "Navigation")]
        [UICommand("GroupAddress", UICommandSection.Group, 31)]
        [DisplayName("Nawiguj")]
        public async Task Navigate(ClientGeneralVM vm)
        {
            // Passes the address data to the platform geolocation service, which opens it in a
            // map.
            var service = await VendoAppPlatform.Current.GetGeolocationService();
            var address = vm.GetAddressData();
            service.OpenMap(address);
        }

        /// <summary>
        /// Offered only when the client has an address and the platform is not the web one.
        /// </summary>
        public IUICommandStatus CanNavigate(ClientGeneralVM vm)
            => CreateStatus(vm.HasAddress && VendoAppPlatform.Current.PlatformType != AppPlatformType.Web);

        [UIIcon(typeof(AppIcons), "Map")]
        [UICommand("GroupAddress", UICommandSection.Group, 42)]
        public void ShowMap(ClientGeneralVM vm)
        {
            var address = vm.GetAddressData();
            // The address text goes into vm.Map, and the view shows the map from that value.
            vm.Map = address.ToString();
        }

        public IUICommandStatus CanShowMap(ClientGeneralVM vm)
            => CreateStatus(vm.HasAddress && VendoAppPlatform.Current.IsWeb == false);

        [UIIcon(typeof(AppIcons), "Gps")]
        [UICommand("GroupAddress", UICommandSection.Group, 51)]
        public async Task GetGpsLocalization(ClientGeneralVM vm)
        {
            var service = await VendoAppPlatform.Current.GetGeolocationService();
            // The callback clears m_canGetGps and refreshes the view, so the GPS command shows as
            // unavailable while the dialog is open.
            var dualog = await VendoUIManager.ShowProgressWindowAsync(this, NetTranslationsHelper._TX("Pobieranie informacji o lokalizacji"), () =>
            {
                m_canGetGps = false;
                vm.RefreshView();
            });

            // Only a true dialog result goes on to read the location; any other result re-enables
            // the command in the else branch.
            if (dualog.Result == true)
            {
                // Without location permission the flag is reset and the view refreshed before the
                // exception is thrown, so the command stays usable afterwards.
                if (await MapManager.CheckPermissions() == false)
                {
                    m_canGetGps = true;
                    VendoUIManager.Post(this, vm.RefreshView);
                    throw new Exception(NetTranslationsHelper._TX("Brak uprawnień do lokalizacji."));
                }

                LocationModel location = null;
                // A failure inside GetCurrentLocation is swallowed and leaves location null, which
                // the next block turns into a readable error.
                try
                {
                    location = await service.GetCurrentLocation();
                }
                catch (Exception)
                {

                }

                try
                {
                    if (location == null)
                    {
                        throw new Exception(NetTranslationsHelper._TX("Nie można pobrać danych o lokalizacji."));
                    }

                    // If the user declines, the method returns here, and the finally block still
                    // resets the flag and refreshes the view.
                    if (!await VendoUIManager.ShowConfirmation(NetTranslationsHelper._TX("Czy zapisać bieżącą lokalizację jako lokalizację kontrahenta?")))
                    {
                        return;
                    }

                    await VendoUIManager.ShowActionLoadingAsync(this, async () =>
                    {
                        // Latitude is stored as X and longitude as Y, both cast to decimal; the
                        // client is then saved so the coordinates persist.
                        vm.Model.GpsLocalizationX = (decimal)location.Latitude;
                        vm.Model.GpsLocalizationY = (decimal)location.Longitude;
                        await vm.ClientVM.SaveCore();
                        return Task.FromResult<object>(null);
                    });

                    VendoUIManager.ShowMessage(this, FenraNix.UI.Components.DataStateType.Success, NetTranslationsHelper._TX("Zapisano"));
                    return;
                }
                catch (Exception e)
                {
                    // Errors are shown through Post rather than rethrown, so the finally block
                    // runs and the command is re-enabled.
                    VendoUIManager.Post(this, () => VendoUIManager.ShowException(this, e));
                }
                finally
                {
                    VendoUIManager.Post(this, vm.RefreshView);
                    m_canGetGps = true;
                }
            }
            else
            {
                m_canGetGps = true;
                VendoUIManager.Post(this, vm.RefreshView);
            }
        }

        /// <summary>
        /// There are three outcomes: hidden when the model is not in Vendo, unavailable while a
        /// fetch is running, and available otherwise.
        /// </summary>
        public IUICommandStatus CanGetGpsLocalization(ClientGeneralVM vm)
        {
            if (vm.Model.IsInVendo())
            {
                if (m_canGetGps)
                {
                    return UICommandStatus.Available;
                }
                else
                {
                    return UICommandStatus.Unavailable;
                }
            }
            else
            {
                return UICommandStatus.UnavailableHidden;
            }
        }

        #endregion

        #region Kontakt

        [UICommand("GroupContact", UICommandSection.Group, 121)]
        [UIIcon(typeof(AppIcons), "Call")]
        [DisplayName("Zadzwoń")]
        public async Task Call(ClientGeneralVM vm)
        {
            // Reading Id.Value needs a saved client, and CanPhoneActions requires IsCreated before
            // this command is offered.
            CommunicationManager.Call(vm.Model.Id.Value, API.DTO.TypDanychRekordu.Klient, vm.Model.PhoneNumber);
        }

        public IUICommandStatus CanCall(ClientGeneralVM vm)
            => CanPhoneActions(vm);

        [UICommand("GroupContact", UICommandSection.Group, 130)]
        [UIIcon(typeof(AppIcons), "Sms")]
        [DisplayName("Wyślij SMS")]
        public async Task SendSms(ClientGeneralVM vm)
        {
            CommunicationManager.SendSms(vm.Model.Id.Value, API.DTO.TypDanychRekordu.Klient, vm.Model.PhoneNumber);
        }

        public IUICommandStatus CanSendSms(ClientGeneralVM vm)
        {
            return CanPhoneActions(vm);
        }

        [UICommand(UICommandSection.Default, UIKey.None, 139)]
        public async Task ShowPhoneNumbers(ClientGeneralVM vm)
        {
            // The client is saved first, and the dialog reads the id through a lambda, so the
            // value it gets is the one present after the save.
            await vm.ClientVM.SaveCore();
            await VendoUIManager.ShowDialogAsync(new PhoneNumbersVM(API.DTO.TypDanychRekordu.Klient, () => vm.Model.Id.Value));
            // Reloads the model so the changes made in the dialog appear in this view.
            await vm.ClientVM.RefreshModel();
        }

        [UICommand("GroupContact", UICommandSection.Group, 148)]
        [UIIcon(typeof(AppIcons), "Email")]
        [DisplayName("Wyślij E-mail")]
        public async Task SendEmail(ClientGeneralVM vm)
        {
            CommunicationManager.SendEmail(vm.Model.Id.Value, API.DTO.TypDanychRekordu.Klient, vm.Model.EmailAddress);
        }

        public IUICommandStatus CanSendEmail(ClientGeneralVM vm)
        {
            // An unsaved client or an empty e-mail address leaves the command visible but
            // disabled.
            if (!vm.Model.IsCreated())
            {
                return UICommandStatus.Unavailable;
            }
            if (string.IsNullOrEmpty(vm.EmailAddress))
            {
                return UICommandStatus.Unavailable;
            }

            return UICommandStatus.Available;
        }

        [UICommand(UICommandSection.Default, UIKey.None, 162)]
        public async Task ShowEmailAddresses(ClientGeneralVM vm)
        {
            await vm.ClientVM.SaveCore();
            // Follows the same pattern as ShowPhoneNumbers: save, open the dialog with a lazily
            // read id, then reload.
            await VendoUIManager.ShowDialogAsync(new EmailAddressesVM(API.DTO.TypDanychRekordu.Klient, () => vm.Model.Id.Value));
            await vm.ClientVM.RefreshModel();
        }

        [UIBrowsable(false)]
        public async Task ShowLiabilitiesList(ClientGeneralVM vm)
        {
            await VendoUIManager.ShowDialogAsync(new ClientLiabilitiesVM(() => vm.Model.Id.Value));
        }
        /// <summary>
        /// Returns a plain bool, unlike the other Can methods, and allows the list only for models
        /// that are in Vendo.
        /// </summary>
        public bool CanShowLiabilitiesList(ClientGeneralVM vm) => vm.Model.IsInVendo();

        /// <summary>
        /// For a client person view model, the only requirement is a non-empty phone number.
        /// </summary>
        private bool CanPhoneActions(Modules.CRM.ClientPeople.UI.ViewModels.ClientPersonVM vm)
            => !string.IsNullOrEmpty(vm.PhoneNumber);

        private IUICommandStatus CanPhoneActions(ClientGeneralVM vm)
        {
            // The command is hidden on non-mobile platforms or when the service reports no call
            // support. If no service is registered, null == false is false, so the command is not
            // hidden by this check.
            if (VendoAppPlatform.Current.IsMobile == false
                || VendoDependencyManager.Get<ICommunicationService>()?.SupportsPhoneCalls() == false)
            {
                return UICommandStatus.UnavailableHidden;
            }

            // The checks run in order: platform first (hidden), then an unsaved client or an empty
            // phone number (disabled but visible).
            if (!vm.Model.IsCreated())
            {
                return UICommandStatus.Unavailable;
            }

            if (string.IsNullOrEmpty(vm.PhoneNumber))
            {
                return UICommandStatus.Unavailable;
            }

            return UICommandStatus.Available;
        }

        #endregion

        #endregion
    }
}
