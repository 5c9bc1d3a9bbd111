/*
 * Repository of e-mail addresses that works on sets of connected objects, deleting or listing them
 * by one connected object type and an array of object ids.
 */
using System.Collections.Generic;
using TalteZa.Models.CRM;
using TalteZa.Entities;
using Vendo.API.DTO;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium adresów e-mail.
    /// </summary>    
    public interface IEmailAddressRepository : IRepository<EmailAddress>
    {
        void DeleteByConnectedObjectType(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs);

        IList<EmailAddressListItemModel> GetList(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs);
    }
}
