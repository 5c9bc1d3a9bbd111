/*
 * Defines the clients page. The page is available only when the profile is not in warehouseman
 * mode, the user can access the clients module and clients are enabled in settings. Its single
 * list is created on first use, cached, and returned as the active list.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Modules;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
    [UIController(typeof(ClientsPageController))]
    public class ClientsPageVM : VendoPageVM
    {
		#region Fields

		ListVM _clients;

		#endregion


		#region Model

		/// <summary>
		/// Static, so availability can be checked without creating the page. All three conditions
		/// must hold.
		/// </summary>
		internal static bool PageAvailable =>
			Allaren.Logic.ProfileManager.Instance.Profile.WorkMode != Allaren.Logic.TalteZaMode.Warehouseman &&
			Data.VendoPermissionManager.CanAccessClientsModule && Data.Settings.SettingsManager.Current.EnableClients;

		#endregion


		#region VendoPageVM

		public override bool Available => PageAvailable;

        public override TalteZaPageType PageType => TalteZaPageType.Clients;

        #endregion

        #region Properties

        [UILayout]
		public ListVM Clients => GetOrCreateChild (ref _clients, () => new ClientsVM ());

        #endregion

        #region Methods

        public override string ToString()
        {
			return Resources.Names.Clients;
        }

        public override ListVM GetActiveList()
        {
			return Clients;
        }

        #endregion

    }
}
