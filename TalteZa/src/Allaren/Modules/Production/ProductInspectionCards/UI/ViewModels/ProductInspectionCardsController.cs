/*
 * A list controller with no members of its own, so all its behaviour comes from ListController.
 */
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
	public class ProductInspectionCardsController : ListController
	{
	}
}
