/*
 * Binds the order positions list to the generic OrderPosition list controller, unchanged.
 */
using Allaren.Modules.Orders.Data.Entities;
using Allaren.UI.Controllers;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class OrderPositionsController : ListEntityController<OrderPosition>
    {
    }
}
