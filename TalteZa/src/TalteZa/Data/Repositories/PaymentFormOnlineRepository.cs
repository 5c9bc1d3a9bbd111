/*
 * Fetches payment forms through ReadApiArray. It passes the query, a function that issues the
 * payment-form call for a query DTO, and a callback that maps items with ReadPaymentForm into a
 * local list.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class PaymentFormOnlineRepository : Repository<Entities.PaymentForm>, IDictionaryRepository<Entities.PaymentForm>
    {
        public IList<Entities.PaymentForm> GetList()
        {
            var list = new List<Entities.PaymentForm>();
            AllarenSynchronizeHelper.ReadApiArray(AllarenQueryHelper.GetPaymentFormQuery(),
                dto => ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.FormyPlatnosci(dto),
                dtos => list.AddRange(dtos.Select(AllarenMapper.ReadPaymentForm)));
            // The list is returned unsorted, in the order the callback received the items.
            return list;
        }
    }
}
