/*
 * Hosts the clients page, whose only child is the clients list, created asynchronously through the
 * class factory. Page availability combines the work mode of the current profile, a module
 * permission and a settings switch. GetActiveList exposes the child list.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIController(typeof(ClientsPageController))]

    public class ClientsPageVM : VendoPageVM, IInitializeAsync
    {
        /// <summary>
        /// The page is shown only when all three checks pass: the work mode is not Warehouseman,
        /// the user can access the clients module, and clients are enabled in the current settings.
        /// </summary>
        internal static bool PageAvailable => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman && VendoPermissionManager.CanAccessClientsModule && VendoSettingsManager.Current.EnableClients;

        [UILayout(25)]
        [DisplayName("Klienci")]
        public ListVM Clients { get; private set; }

        public override bool Available => PageAvailable;
        public override TalteZaPageType PageType => TalteZaPageType.Clients;

        /// <summary>
        /// Marked obsolete with error set to true, so calling this constructor directly fails to
        /// compile; instances must come from VendoAsyncClassFactory.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ClientsPageVM()
        {
        }

        /// <summary>
        /// Clients stays null until this runs, so GetActiveList returns null before initialization.
        /// </summary>
        public async Task InitializeAsync()
        {
            Clients = await VendoAsyncClassFactory.Create<ClientsVM>();
            SetChild(Clients, true);
        }

        public override string ToString()
        {
            // Falls back to the translated "Klienci" title when the base text is null or empty.
            return VendoDataHelper.FirstNotNullOrEmpty(base.ToString(), "Klienci".TX());
        }
        public override ListVM GetActiveList()
        {
            return this.Clients;
        }
    }
}
