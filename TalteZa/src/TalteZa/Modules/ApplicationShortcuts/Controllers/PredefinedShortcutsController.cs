/*
 * Declares a list controller that adds no members and inherits everything from ListController.
 */
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Controllers;
using Allaren.Logic;

namespace TalteZa.Modules.ApplicationShortcuts.Controllers
{
	public class PredefinedShortcutsController : ListController
	{
	}
}
