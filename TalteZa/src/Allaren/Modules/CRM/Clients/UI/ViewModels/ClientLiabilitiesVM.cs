/*
 * Lists the unpaid documents of one client. Rows are loaded from the client repository for the id
 * returned by a provider delegate. Pressing enter opens the focused document and reloads the list
 * when that call returns a result.
 */
using System;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Vendo.Core;
using Allaren.Data;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIController(typeof(ClientLiabilitiesController))]
    public class ClientLiabilitiesVM : ListVM
    {
        /// <summary>
        /// The provider is checked once here but is called on every load, so the list always
        /// queries whichever client id it returns at that moment.
        /// </summary>
        public ClientLiabilitiesVM(Func<int> clientIdProvider) : base(false)
        {
            VendoGuard.ArgumentNotNull(clientIdProvider, nameof(clientIdProvider));

            Items = new ReportSource<ClientLiabialitiesItemModel, ClientLiabialitiesItemVM>
            (
                _ => VendoUnitOfWork.Instance.GetRepository<IClientRepository>().GetLiabilitiesList(clientIdProvider()),
                x => new ClientLiabialitiesItemVM(x),
                100
            );
            // TryRefresh runs only when ShowAsync returns a non-null value; a null result leaves
            // the list as it was.
            EnterAction = async () =>
            {
                (await VendoEntityUIManager.ShowAsync<Document>(FocusedItemKey))
                    .WhenNotNull(_ => TryRefresh(true));
            };
        }
        public override string ToString()
        {
            return "Zadłużenie".TX();
        }
    }
}
