/*
 * Repository of ClientPerson entities that adds a list query of one client's contact persons,
 * narrowed by a ClientPeopleListFilter.
 */
using System.Collections.Generic;
using TalteZa.Models.CRM;
using TalteZa.Entities;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories.CRM
{
    /// <summary>
    /// Repozytorium osób kontaktowych klienta.
    /// </summary>    
    public interface IClientPersonRepository : IRepository<ClientPerson>
    {
        IList<ClientPersonListItemModel> GetClientPersonList(int clientId, ClientPeopleListFilter filter);
    }
}
