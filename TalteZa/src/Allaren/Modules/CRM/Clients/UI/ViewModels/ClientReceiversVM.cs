/*
 * Lists the receivers of one client. The client repository's client list query is run with a fixed
 * condition: the given client id and the document-receiver context. No user filter and no sort
 * argument are passed.
 */
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Vendo.API.DTO.CRM;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    [UIController(typeof(ClientReceiversController))]
    public sealed class ClientReceiversVM : ListVM
    {
        [UIBrowsable(false)]
        public int Client { get; }

        /// <summary>
        /// Unlike the liabilities list, the client id is captured once and cannot change for the
        /// life of this list.
        /// </summary>
        public ClientReceiversVM(int clientId) : base(true)
        {
            Client = clientId;

            Items = new ReportSource<ClientListItemModel, ClientListItemVM>
            (
                x => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IClientRepository>().GetList(new ClientListArgs(x, null, new ClientListCondition { ClientId = clientId, ContextType = KlientZapytanieKontekstTryb.DokumentOdbiorca }, null))),
                x => new ClientListItemVM(x),
                100
            );
        }
    }
}
