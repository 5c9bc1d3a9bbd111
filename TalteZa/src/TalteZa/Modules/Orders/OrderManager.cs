/*
 * Builds a new, unsaved Order with default dates, the current profile's user as supervisor and a
 * single-object service type. Nothing is persisted here.
 */
using System;
using Allaren.Framework;
using Allaren.Logic;
using TalteZa.Services;
using TalteZa.Entities;
using TalteZa.Resources;
using Allaren.UI;
using ELMEVEX.App;

namespace TalteZa.Modules.Orders
{
    public static class OrderManager
    {
        public static Order CreateNew(EOrderType type, int? clientId = null)
        {
            // StartDate and EndDate share this one captured timestamp. CreationDate reads the
            // clock again, so it can differ slightly.
            var date = DateTime.Now;
            Order order = new Order()
            {
                CreationDate = DateTime.Now,
                ClosingDate = DateTime.Now.Date.AddDays(7), //siedem dni dopuszczalna zmiana po anulowaniu lub wykonaniu podczas zakladania zamownienia
                StartDate = date,
                EndDate = date,
                ClientId = clientId,
                SupervisorId = ProfileManager.Instance.Profile.VendoUserID,
                EType = type,
                EServiceOrderType = EServiceOrderType.SingleObject
            };

            return order;
        }
    }
}
