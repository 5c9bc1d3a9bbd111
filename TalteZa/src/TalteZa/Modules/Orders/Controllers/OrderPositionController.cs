/*
 * Commands for the order position form, whose Add command creates a subposition under the shown
 * position. Pending edits are saved first, and then the user picks an article. A new position is
 * built with this position as its parent and the same order, and its dialog opens. A non-null
 * result refreshes the subposition list. Add is available whenever the form is writable.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media;
using TalteZa.Modules.Media.Controllers;
using TalteZa.Modules.Media.Logic;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Modules.Statuses.Logic;
using TalteZa.UI;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI;

namespace TalteZa.Modules.Orders.Controllers
{
	[UINavigationMenu("Ok", "Apply")]
	[UIHotMenu("Add")]
	public class OrderPositionController : EntityEditableController<OrderPositionVM, OrderPosition>
	{
		[UIIcon(typeof(AppIcons), "Add")]
		[UIStyle(BackgroundColor = "Red")]
		[UIBrowsable(false)]
		public void Add(OrderPositionVM vm)
		{
			if(vm.IsChanged)
			{
				this.Save(vm);
			}

			var filter = new ArticlesVM();
			VendoListManager.ShowSelectListDialog(VendoListType.Articles, (x) =>
			{
				// ParentPositionId takes this position's Id, which is null for a position not yet
				// stored. The order and the parent code are copied from this position.
				var op = new OrderPosition()
				{
					ParentPositionId = vm.Model.Id,
					OrderId = vm.Model.OrderId,
					ParentPositionCode = vm.Model.Code,
					ArticleId = x,
				};

				var article = UnitOfWork.Instance.ArticleRepository.Get(x);

				op.Code = article.Code;
				op.Name = article.Name;

				VendoUIManager.ShowDialog(new OrderPositionVM(op), null, (r) =>
				{
					// Subpositions may not exist, so the refresh is skipped when it is null.
					if(r != null && vm.Subpositions != null)
					{
						vm.Subpositions.Refresh();
					}
				});
			});
		}
		public IUICommandStatus CanAdd(OrderPositionVM vm)
		{
			return CreateStatus(vm.CanWrite);
		}
	}
}
