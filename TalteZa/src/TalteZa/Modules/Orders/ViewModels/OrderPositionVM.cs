/*
 * Card view model of one order position, shown by OrderPositionController. A tab group holds the
 * general data and a list of child positions, both built on first access. Write access depends on
 * a permission checked for the position's order type.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using TalteZa.Modules.Orders.Controllers;
using static Allaren.API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp;
using DataHelper = ELMEVEX.Utils.DataHelper;

namespace TalteZa.Modules.Orders.ViewModels
{
	[UIController(typeof(Controllers.OrderPositionController))]
	public class OrderPositionVM : LogicEntityVM<OrderPosition>
	{
		private OrderPositionGeneralVM _general;
		private OrderPositionsVM _subpositions;

		/// <summary>
		/// Asks the permission manager for ZMOPozycjaWaga, scoped to Model.OrderType.
		/// </summary>
		public bool CanWrite => AllarenPermissionManager.HasPermission(ZMOPozycjaWaga, Model.OrderType);

		public string GroupTabs => "Tabs";

		[UIGroup(nameof(GroupTabs)), UILayout]
		public string GroupBasic => Names.Basic;

		[UIGroup(nameof(GroupTabs)), UILayout]
		public string GroupSubpositions => Names.ChildPositions;

		[UIGroup(nameof(GroupBasic)), UILabel(Show = false), UILayout]
		public OrderPositionGeneralVM General => GetOrCreateChild(ref _general);

		[UIGroup(nameof(GroupSubpositions)), UILabel(Show = false), UILayout]
		public OrderPositionsVM Subpositions => GetOrCreateChild(ref _subpositions, () => new OrderPositionsVM(null, () => Model.Id ?? default));

		public OrderPositionVM(OrderPosition model) : base(model)
		{ }

		public override string ToString() => DataHelper.FirstNotNullOrEmpty(Model.StructureOrderNumber + $" {Model.Name}", Model.StructureOrderNumber + $" {Model.Code}", "Pozycja zlecenia");
	}
}
