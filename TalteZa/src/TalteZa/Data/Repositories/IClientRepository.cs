/*
 * Repository of clients with a list query by search text, filter and condition, a liabilities
 * list, seller and buyer payment info as a named tuple, and the client's name.
 */
using System.Collections.Generic;
using TalteZa.Models.CRM;
using TalteZa.Logic.Models;
using TalteZa.Entities;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium klientów.
    /// </summary>    
    public interface IClientRepository : IRepository<Client>
    {
        IList<ClientListItemModel> GetClientList(string searchFilter = null, ClientListFilter filter = null, ClientListCondition condition = null);

        IList<ClientLiabialitiesItemModel> GetLiabilitiesList(int clientId);

        (ClientDocumentInfo SellerInfo, ClientDocumentInfo BuyerInfo) GetPaymentInfo(int clientId, bool isBuyer);
        
        string GetName(int clientId);
        /// <summary>
        /// Looks up a single client by the nip and regon strings.
        /// </summary>
        Client FindByIdentityService(string nip, string regon);
    }
}
