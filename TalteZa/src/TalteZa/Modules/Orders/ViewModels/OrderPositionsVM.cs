/*
 * List of order positions, filtered by order or by parent position. Enter opens the focused
 * position's card and reloads the list when the card reports a change.
 */
using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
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
	[UIController(typeof(OrderPositionsController))]
	public class OrderPositionsVM : ListVM
	{
		private Func<int> _orderIdProvider;
		private Func<int> _parentOrderPositionIdProvider;
		/// <summary>
		/// Uses the order id, else the parent position id, else 0 when neither provider is set.
		/// </summary>
		public int OrderId => _orderIdProvider?.Invoke() ?? _parentOrderPositionIdProvider?.Invoke() ?? default;

		public OrderPositionsVM(Func<int> orderIdProvider, Func<int> parentOrderPositionIdProvider)
			: base(true)
		{
			_orderIdProvider = orderIdProvider;
			_parentOrderPositionIdProvider = parentOrderPositionIdProvider;
			// Both providers run on each load, so the list follows the current ids rather than
			// those known at construction.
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
