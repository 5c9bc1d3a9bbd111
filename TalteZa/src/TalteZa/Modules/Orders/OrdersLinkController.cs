/*
 * Binds the /crm/orders link route to an ILinkController implementation.
 */
using Allaren.Logic;
using TalteZa.Services;

namespace TalteZa.Modules.Orders
{
    [LinkController("/crm/orders")]
    public class OrdersLinkController : ILinkController
    {
        public void Show(int id)
        {
        }
    }
}
