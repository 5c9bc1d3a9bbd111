using ELMEVEX.UI;
using ELMEVEX.UI.ViewModels;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using TalteZa.UI.ViewModels.Logic;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using TalteZa.Models.Orders;
using ELMEVEX.Linq;
using Allaren.UI.ComponentModel;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.ViewModels.Lists;

namespace TalteZa.Modules.Orders.ViewModels
{
	public class OrderPositionsController : ListEntityController<OrderPosition> { }
}
