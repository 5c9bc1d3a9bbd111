/*
 * An order row; Model loads the Order through OrderRepository using both Type and Id, then caches
 * it.
 */
using System;

using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class OrderListItemModel : IEntityContainer<Order>
	{
		#region Properties

		/// <summary>
		/// Type must be set before the first read because the lookup uses it; later changes to Type
		/// or Id do not reload a cached order.
		/// </summary>
		public Order Model => _model ?? (_model = UnitOfWork.Instance.OrderRepository.Get(Type, Id));

		public int Id { get; set; }

		public string Number { get; set; }

		public string ClientName { get; set; }

		public DateTime? StartDate { get; set; }

		public EOrderType Type { get; set; }

		public int? SupervisorId { get; set; }

		public string SupervisorName { get; set; }

		public OrderRealizationState? RealizationState { get; set; }

		public string StatusName { get; set; }

		public string Subject { get; set; }

		public int? OrderKindId { get; set; }

		#endregion

		#region Fields

		private Order _model;

		#endregion
	}
}
