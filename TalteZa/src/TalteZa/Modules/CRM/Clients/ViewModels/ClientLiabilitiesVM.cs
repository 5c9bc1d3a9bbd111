/*
 * Shows a client's liabilities as a list: each load queries the repository for the client's rows
 * and wraps each one in an item view model, and Enter opens the focused document's card with
 * Refresh passed to its callback.
 */
using System;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Resources;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
	using UI = FenraNix.UI.Annotations;

	[UI.UIController(typeof(ClientLiabilitiesController))]
	public class ClientLiabilitiesVM : ListVM
	{
		public ClientLiabilitiesVM(Func<int> clientIdProvider)
			: base(false)
		{
			ELMEVEX.Utils.Guard.ArgumentNotNull(clientIdProvider, nameof(clientIdProvider));

			// The id provider is invoked inside the query lambda, so each load uses the current
			// client id rather than one captured at construction.
			this.Items = new ReportSource<ClientLiabialitiesItemModel, ClientLiabialitiesItemVM>(
				_ => UnitOfWork.Instance.ClientRepository.GetLiabilitiesList(clientIdProvider.Invoke()),
				x => new ClientLiabialitiesItemVM(x));

			this.EnterAction = () => CardManager.ShowCard<Document>(this.FocusedItemKey, x => x.WhenNotNull(this.Refresh));
		}

		public override string ToString()
		{
			return Names.Liabilities;
		}
	}
}
