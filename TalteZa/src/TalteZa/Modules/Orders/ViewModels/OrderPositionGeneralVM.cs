/*
 * General tab of an order position card: the Basic and Data child view models are created on first
 * access and placed in the basic and element-data groups. Write access comes from the parent order
 * position view model.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.UI.ViewModels;
using TalteZa.Resources;

namespace TalteZa.Modules.Orders.ViewModels
{
    public class OrderPositionGeneralVM : LogicEntityGeneralElementVM<OrderPosition>
    {
        /// <summary>
        /// False when there is no parent or the parent is not an OrderPositionVM.
        /// </summary>
        public bool CanWrite => (Parent as OrderPositionVM)?.CanWrite ?? false;

		[UILayout(0)]
        public string GroupBasic => Names.Basic;

		[UILayout(1), UIBrowsable(false)]
        public string GroupElementData => Names.ElementData;

		[UILayout(2), UIBrowsable(false)]
		public string GroupSummary => Names.Summary;

		OrderPositionBasicVM _basic;
		[UILayout, UIGroup(nameof(GroupBasic)), UILabel(Show = false)]
		public OrderPositionBasicVM Basic =>
			GetOrCreateChild(ref _basic);

		OrderPositionDataVM _data;
		[UILayout, UIGroup(nameof(GroupElementData)), UILabel(Show = false)]
		public OrderPositionDataVM Data =>
			GetOrCreateChild(ref _data);
	}
}
