/*
 * List controller that adds nothing to ListController; all behaviour is inherited.
 */
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
	public class TechnologyOperationWorkstationListController : ListController
	{
	}
}
