using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    /// <summary>
    /// The controller of the card of an event's employee (<see cref="EventEmployeeVM"/>): Ok and Apply save it.
    /// </summary>
    public class EventEmployeeController : EntityEditableController<EventEmployeeVM, EventEmployee>
    {
    }
}
