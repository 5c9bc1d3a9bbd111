/*
 * List controller for order position entities, with no behaviour beyond its generic base.
 */
using ELMEVEX.UI;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using TalteZa.Models.Orders;
using TalteZa.Modules.Documents.Logic;

namespace TalteZa.Modules.Orders.ViewModels
{
	public class OrderPositionsController : ListEntityController<OrderPosition> { }
}
