using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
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
	[UIController(typeof(OrderPositionsController))]
	public class OrderPositionsVM : ListVM
	{
		private Func<int> _orderIdProvider;
		private Func<int> _parentOrderPositionIdProvider;
		public int OrderId => _orderIdProvider?.Invoke() ?? _parentOrderPositionIdProvider?.Invoke() ?? default;

		public OrderPositionsVM(Func<int> orderIdProvider, Func<int> parentOrderPositionIdProvider)
			: base(true)
		{
			_orderIdProvider = orderIdProvider;
			_parentOrderPositionIdProvider = parentOrderPositionIdProvider;
			Items = new ReportSource<OrderPositionListItemModel, OrderPositionListItemVM>(x => UnitOfWork.Instance.OrderPositionRepository.GetList(_orderIdProvider?.Invoke(), _parentOrderPositionIdProvider?.Invoke(), x), x => new OrderPositionListItemVM(x));

			EnterAction = () =>
			{
				CardManager.ShowCard<OrderPosition>(FocusedItemKey, changed =>
				{
					changed.WhenNotNull(Refresh);
				});
			};
		}

		public override string ToString() => "Pozycje zleceń";
	}
}
