/*
 * Controller for the order list. It declares only the Filter and Clear navigation menu entries and
 * otherwise relies on ListEntityController<Order>.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Modules.Statuses.Logic;
using TalteZa.UI;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Orders.Controllers
{
	[UINavigationMenu("Filter", "Clear")]
	public class OrdersController : ListEntityController<Order>
	{
	}
}
