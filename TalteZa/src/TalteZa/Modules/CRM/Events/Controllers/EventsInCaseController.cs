/*
 * List controller for Event entities that adds nothing to its ListEntityController base.
 */
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CRM.Events.Controllers
{
	public class EventsInCaseController : ListEntityController<Event>
	{
	}
}
