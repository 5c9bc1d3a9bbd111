/*
 * Presents one document draft in an edit form, with a Basic group of header fields and a Values
 * group of totals, laid out through UI attributes. Each property reads straight from Model. The
 * editable ones write back through SetValue, passing the property name and a getter and setter on
 * Model. The currency is looked up once from DbDictionaries by Model.CurrencyId and cached. Its
 * code becomes the unit label for the three totals, which are shown to two decimal places.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Res = TalteZa.Resources.Names;

namespace TalteZa.Modules.Documents.ViewModels
{
	public class DocumentDraftGeneralVM : LogicEntityGeneralElementVM<TalteZa.Entities.Document>
    {
		/// <summary>
		/// Filled on the first read of Currency. Nothing here clears it, so a later change to
		/// Model.CurrencyId keeps showing the first currency.
		/// </summary>
		private ICurrency _currency;

		[UILayout(1)]
		public string GroupBasic => Res.Basic;

		[UILayout(2)]
		public string GroupValues => Res.Values;

		public bool GroupValuesCanWrite => false;

		/// <summary>
		/// Referenced by name from the UINumeric attributes on the totals rather than being
		/// hard-coded into each attribute.
		/// </summary>
		public int CurrencyDecimalPlaces => 2;

        public ICurrency Currency
        {
            get
            {
				if (_currency == null)
				{
					_currency = DbDictionaries.GetCurrency(Model.CurrencyId);
				}

				return _currency;
			}
		}

        /// <summary>
        /// Referenced by name as UnitProperty on the net, VAT and gross values, so reading it
        /// triggers the currency lookup.
        /// </summary>
        public string CurrencyCode => Currency.Code;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 0, ColumnSpan = 2)]
		[UIListEditor(VendoListType.Clients, AllowNull = true)]
        public int? BuyerClient
		{
			get
            {
				return Model.BuyerClientId;
            }
			set
            {
				SetValue(nameof(BuyerClient), () => Model.BuyerClientId, a => Model.BuyerClientId = a, value);
            }
		}

        /// <summary>
        /// Pairs the Client entity type with the buyer id, which is null when no buyer is chosen.
        /// </summary>
        public object BuyerClientLink => EntityTypeAndId.Create<Client>(Model.BuyerClientId);

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 1, ColumnSpan = 2)]
        [UIString(UIStringType.Memo)]
        public string Description
		{
			get
			{
				return Model.Description;
			}
			set
			{
				SetValue(nameof(Description), () => Model.Description, a => Model.Description = a, value);
			}
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 2)]
		[UIVendoDictionary(DbDictionaryType.DocumentPriceGroup)]
		public int PriceGroupId
        {
			get
            {
				return Model.PriceGroupId;
            }
			set
            {
				SetValue(nameof(PriceGroupId), () => Model.PriceGroupId, a => Model.PriceGroupId = a, value);
            }
		}

		public bool PriceGroupIdCanWrite => false;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 3)]
		[UIVendoDictionary(DbDictionaryType.Warehouse)]
		public int WarehouseId
		{
			get
			{
				return Model.WarehouseId;
			}
			set
			{
				SetValue(nameof(WarehouseId), () => Model.WarehouseId, a => Model.WarehouseId = a, value);
			}
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 4)]
		[UIVendoDictionary(DbDictionaryType.Branch)]
		public int? BranchId
		{
            // Has no setter, so the branch can be displayed but not changed through this view
            // model.
            get
            {
				return Model.BranchId;
            }
		}

		/// <summary>
		/// The totals have getters only and mirror Model's stored values, so they change only when
		/// Model changes.
		/// </summary>
		[UIGroup(nameof(GroupValues))]
		[UILayout(Row = 0, Column = 0)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal NetValue => Model.NetValue;

		[UIGroup(nameof(GroupValues))]
		[UILayout(Row = 0, Column = 1)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal VatValue => Model.VatValue;

		[UIGroup(nameof(GroupValues))]
		[UILayout(Row = 1, Column = 0)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal GrossValue => Model.GrossValue;
    }
}
