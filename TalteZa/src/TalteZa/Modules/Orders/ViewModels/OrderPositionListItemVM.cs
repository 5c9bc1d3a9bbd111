/*
 * Row of an order position list: it wraps a list model, forwards its fields, and lays them out in
 * a grid through attributes. Column 0 holds the structure number, 50 units wide, across both rows.
 * Row 0 holds the bold name and the deadline, and row 1 holds the article code and the quantity.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Orders;
using TalteZa.UI.Attributes;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using Allaren.Entities;

namespace TalteZa.Modules.Orders.ViewModels
{
	public class OrderPositionListItemVM : ListItemVM, IEntityContainer<OrderPosition>
	{
		public OrderPositionListItemModel Model { get; }

		/// <summary>
		/// Through the container interface the row exposes the wrapped entity, not the list model
		/// itself.
		/// </summary>
		OrderPosition IEntityContainer<OrderPosition>.Model => Model.Model;

		public override int Id => Model.Id;

		public override string DisplayName => Name;

		public EOrderType EOrderType => Model.EOrderType;

		public int OrderId => Model.OrderId;

		[UIListColumn(1), UILayout(Column = 0, Row = 0, RowSpan = 2, ColumnSizeMode = SizeMode.Absolute, ColumnSize = 50, VerticalOptions = LayoutOptions.Start)]
		public string StructureOrder => Model.StructureOrderNumber;

		[UIListColumn(2), UILayout(Column = 1, Row = 0, HorizontalOptions = LayoutOptions.Fill), UIStyle(FontProperty = nameof(UIStyleManager.BoldFont))]
		public string Name => Model.Name;

		[UIListColumn(3), UILayout(Column = 2, Row = 0, HorizontalOptions = LayoutOptions.End)]
		public string Deadline => Model.Deadline?.ToShortDateString();

		[UIListColumn(4), UILayout(Column = 1, Row = 1)]
		public string ArticleCode => Model.ArticleCode;

		[UIListColumn(5), UILayout(Column = 2, Row = 1, HorizontalOptions = LayoutOptions.End)]
		public string Quantity => Model.ArticleUnitId != null
			? $"{Model.Quantity} {DbDictionaries.GetUnit(Model.ArticleUnitId.Value)?.Code}"
			: Model.Quantity.ToString();

		public OrderPositionListItemVM(OrderPositionListItemModel model)
		{
			Model = model;
		}
	}
}
