/*
 * Loads all bank registers from the local database, sorted by Name.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
    public class BankRegisterOfflineRepository : OfflineRepository<BankRegister, BankRegisterTable>, IDictionaryRepository<BankRegister>
    {
        public IList<BankRegister> GetList()
        {
            using(IDbLink link = CreateLink())
            {
                // ToList materializes the query while the link is still open.
                return link.EntityQuery<BankRegister>().OrderBy(x => x.Name).ToList();
            }
        }
    }
}
