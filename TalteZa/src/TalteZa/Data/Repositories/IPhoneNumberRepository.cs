/*
 * Repository of phone numbers tied to connected objects: delete and list by connected object type
 * and an id array.
 */
using System.Collections.Generic;
using TalteZa.Models.CRM;
using TalteZa.Entities;
using Vendo.API.DTO;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium numerów telefonicznych.
    /// </summary>    
    public interface IPhoneNumberRepository : IRepository<PhoneNumber>
    {
        void DeleteByConnectedObjectType(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs);

        IList<PhoneNumberListItemModel> GetList(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs);
        /// <summary>
        /// Takes a phone string and an array of data types, and returns the connected objects of
        /// those types.
        /// </summary>
        IList<PhoneNumberConnectedObject> GetConnectedObjects(string phone, TypDanychRekordu[] dataTypes);

    }
}
