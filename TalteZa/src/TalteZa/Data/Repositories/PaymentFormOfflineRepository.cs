/*
 * Reads every PaymentForm entity, sorted by Name rather than Code, through a database link opened
 * per call.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
    public class PaymentFormOfflineRepository : OfflineRepository<Entities.PaymentForm, Entities.PaymentFormTable>,
        IDictionaryRepository<Entities.PaymentForm>
    {
        public IList<Entities.PaymentForm> GetList()
        {
            using (var db = CreateLink())
            {
                // ToList runs before the using block disposes the link, so no deferred query
                // outlives it.
                return (from e in db.EntityQuery<Entities.PaymentForm>() orderby e.Name select e).ToList();
            }
        }
    }
}
