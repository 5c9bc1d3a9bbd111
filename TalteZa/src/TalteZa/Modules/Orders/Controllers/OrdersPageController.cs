/*
 * Commands for the orders page, which holds several order lists; each command works on the list
 * the page reports as active. Add opens a new order card of that list's type and refreshes the
 * list when the card returns. ShowSummary fetches a summary for the list's type, search text and
 * filter while a loading indicator shows, then displays it in a dialog.
 */
using System;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.Models.Orders;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Modules.Statuses.Logic;
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Orders.Controllers
{
	[UINavigationMenu("Filter")]
	[UIHotMenu("Add")]
	[UIDisplay(typeof(Names))]
	public class OrdersPageController: ListAllEntityController<Order>
	{
		[UIIcon(typeof(AppIcons), "Add")]
		[UIStyle(BackgroundColor = "Red")]
		[UIBrowsable(false)]
		public void Add(OrdersPageVM vm)
		{
			var list = (vm.GetActiveList() as OrdersVM);

			// If the active list is not an order list, Add does nothing.
			if(list != null)
			{
				TalteZa.Modules.Documents.Logic.CardManager.ShowCreateOrderCard(list.Type, null, (x) =>  list.Refresh());
			}
		}
		public IUICommandStatus CanAdd(OrdersPageVM vm)
		{
			var list = (vm.GetActiveList() as OrdersVM);

			// A list without a Type cannot be added to, because the permission checks need a
			// concrete order type.
			if(list == null || !list.Type.HasValue)
			{
				return CreateStatus(false);
			}

			// Both the order-adding and the form-adding permissions must be granted for that type.
			bool status = VendoPermissionManager.HasPermission(Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DodawanieZamowienSprzedazy, (int)list.Type.Value) && VendoPermissionManager.HasPermission(Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DodawanieForm, (int)list.Type.Value);

			return CreateStatus(status);
		}

		public void ShowSummary(OrdersPageVM vm)
		{
			ListVM list = vm.GetActiveList();
			var activeTab = list as OrdersVM;

			if(activeTab != null)
			{
				// The repository query runs inside ShowActionLoading, and its result is passed to
				// the callback that opens the summary dialog.
				VendoUIManager.ShowActionLoading<OrderSummaryModel>(vm,
				() => UnitOfWork.Instance.OrderRepository.GetSummary(activeTab.Type, activeTab.SearchFilter, activeTab.Filter.Filter as OrderListFilter),
				(result) =>
				{
					VendoUIManager.ShowDialog(new Orders.ViewModels.OrderSummaryVM(result));
				});
			}
		}
		public IUICommandStatus CanShowSummary(OrdersPageVM vm)
		{
			// The summary needs an online connection and an API version of at least
			// Version20190418.
			return this.CreateStatus(AppContext.IsOnline && Allaren.Logic.ProfileManager.Instance.Api.ApiVersion >= Allaren.Data.Integration.VendoApiVersion.Version20190418);
		}
	}
}
