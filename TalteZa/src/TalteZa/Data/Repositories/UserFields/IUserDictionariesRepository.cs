/*
 * Data access contract for UserDictionary records, fetching several dictionaries at once by an
 * array of ids.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.UserFields
{
    public interface IUserDictionariesRepository : IRepository<UserDictionary>
    {
        IList<UserDictionary> List(int[] dictionariesIds);
    }
}
