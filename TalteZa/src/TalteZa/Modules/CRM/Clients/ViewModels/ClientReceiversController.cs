/*
 * Supplies the Add command for the client receivers list, shown in the hot menu, which opens a
 * dialog for a new pick-up point of the list's client. The command is offered only when client
 * editing is enabled and the user has the matching permission.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Clients.Logic;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
    [UIHotMenu(nameof(Add))]
    public class ClientReceiversController : ListEntityController<Client>
    {
        [UIIcon(typeof(AppIcons), "Add")]
		[UIStyle(BackgroundColor = "Red")]
		[UIBrowsable(false)]
        public void Add(ClientReceiversVM vm)
        {
			// The list is refreshed only when the dialog returns a non-null result.
			VendoUIManager.ShowDialog( new ClientVM(ClientManager.CreateNewPickUpPoint(vm.Client) ), callback: x => x.WhenNotNull(vm.Refresh) );
        }

        /// <summary>
        /// Returns true only when client editing is enabled in the current settings and the user
        /// holds the client data edition permission.
        /// </summary>
        public IUICommandStatus CanAdd(ClientVM vm) => UICommandStatus.CreateAbsoluteStatus(SettingsManager.Current.EnableClientsEdition && VendoPermissionManager.HasPermission(UprawnienieTyp.KlienciDataEditionClients));
    }
}
