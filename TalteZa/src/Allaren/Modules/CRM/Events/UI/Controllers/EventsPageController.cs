/*
 * Binds the generic list controller to Event entities and adds no members of its own.
 */
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.Controllers
{
    public class EventsPageController : ListAllEntityController<Event>
    {
    }
}
