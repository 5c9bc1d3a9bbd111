/*
 * Adjusts an event employee's description and instruction before the standard accept.
 */
using ELMEVEX;
using ELMEVEX.UI.Attributes;
// Allaren:
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.ViewModels;
using Allaren.UI;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.CRM.Events.Controllers
{
	public class EventEmployeeController : EntityEditableController<EventEmployeeVM, EventEmployee>
	{
		protected override void OnAccept(EventEmployeeVM vm)
		{
			// A field the user cleared is sent as an empty string instead of null. A field that
			// was null from the start stays null.
			if(vm.Description == null && vm.OriginalDescription != null)
				vm.Description = "";
			if(vm.Instruction == null && vm.OriginalInstruction != null)
				vm.Instruction = "";
			base.OnAccept(vm);
		}
	}
}
