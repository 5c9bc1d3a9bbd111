using Allaren.Modules.Orders.UI.ViewModels;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Orders.UI.Controllers
{
    /// <summary>The controller of the order position card (<see cref="OrderPositionVM"/>): Ok and Apply save the position.</summary>
    public class OrderPositionController : EntityEditableController<OrderPositionVM, TalteZa.Entities.OrderPosition>
    {
    }
}
