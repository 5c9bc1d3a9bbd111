/*
 * An order position row with article, quantity, deadline and numbering fields, plus lazy loading
 * of the OrderPosition by Id alone, unlike the order row, which also needs its type.
 */
using System;

using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.Orders
{
	public class OrderPositionListItemModel : IEntityContainer<OrderPosition>
	{
		#region Properties

		public OrderPosition Model => _model ?? (_model = UnitOfWork.Instance.OrderPositionRepository.Get(Id));

		public int Id { get; set; }

		public EOrderType EOrderType { get; set; }

		public int OrderId { get; set; }

		public decimal Quantity { get; set; }

		public string Name { get; set; }

		public string Code { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// OrderNumber, StructureOrderNumber and OrderNumberFull are set separately; none is
		/// derived from another here.
		/// </summary>
		public int OrderNumber { get; set; }

		public string StructureOrderNumber { get; set; }

		public string ArticleName { get; set; }

		public string ArticleCode { get; set; }

		public int? ArticleUnitId { get; set; }

		public DateTime? Deadline { get; set; }

		public string OrderNumberFull { get; set; }

		/// <summary>
		/// QuantityMade and PICQuantity are nullable, unlike Quantity.
		/// </summary>
		public decimal? QuantityMade { get; set; }

		public decimal? PICQuantity { get; set; }
		#endregion

		#region Fields

		private OrderPosition _model;

		#endregion
	}
}
