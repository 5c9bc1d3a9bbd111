/*
 * Lists the receivers of one client, fixed when the view model is built. Rows come from the client
 * repository queried with that client's id and the receivers context, and each is wrapped in a
 * ClientsItemVM.
 */
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.CRM;
using Allaren.Collections.ObjectModel;
using TalteZa.Modules.CRM.Clients.Logic;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
	[UIController(typeof(ClientReceiversController))]
	public sealed class ClientReceiversVM : ListVM
    {
		#region Properties

		[UIBrowsable(false)]
		public int Client { get; }

		#endregion


		#region Constructors

		public ClientReceiversVM( int clientId ) : base(true)
        {
			Client = clientId;
			// No filter model is passed to the query, so the client id and the receivers context
			// are the only conditions.
			Items = new ReportSource<Models.CRM.ClientListItemModel, ClientsItemVM>(
				x => Data.UnitOfWork.Instance.ClientRepository.GetClientList( x, null, new Models.CRM.ClientListCondition { ClientId = clientId, ContextType = KlientZapytanieKontekstTryb.Odbiorcy } ),
				x => new ClientsItemVM( x ) );
        }

        #endregion

    }
}
