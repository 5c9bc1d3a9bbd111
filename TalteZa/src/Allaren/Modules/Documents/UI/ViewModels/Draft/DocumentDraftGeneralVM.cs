/*
 * General page of a Document that maps Model fields to grouped form properties. Buyer,
 * description, price group, warehouse and branch sit in the basic group, and net, VAT and gross
 * totals sit in the values group. Editable properties pass SetValue a getter and a setter on
 * Model. BranchId and the three totals have no setter, and PriceGroupIdCanWrite and
 * GroupValuesCanWrite return false. The currency is cached after lookup and supplies the unit
 * shown beside each total, with a fixed two decimal places.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.ViewModels.Draft
{
	public class DocumentDraftGeneralVM : LogicEntityGeneralElementVM<Document>
	{
		#region Properties

		/// <summary>
		/// Filled on the first read of Currency that finds a value. It is not refreshed if
		/// Model.CurrencyId changes afterwards.
		/// </summary>
		ICurrency _currency;
		#region UI

		[UILayout(1)]
		public string GroupBasic => TX("Dane podstawowe");

		[UILayout(2)]
		public string GroupValues => TX("Wartości");
		/// <summary>
		/// The totals group is display only.
		/// </summary>
		public bool GroupValuesCanWrite { get { return false; } }

		/// <summary>
		/// Totals always show two decimals, whatever the currency.
		/// </summary>
		public int CurrencyDecimalPlaces { get { return 2; } }
		#endregion

		[DisplayName("Waluta")]
		public ICurrency Currency
		{
			get
			{
				// A null lookup result is not cached, so the next read looks it up again.
				if (this._currency == null)
					this._currency = VendoDictionaries.GetCurrency(Model.CurrencyId);

				return this._currency;
			}
		}
		public string CurrencyCode
		{
			get { return Currency.Code; }
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(0, ColumnSpan = 2)]
		[VendoUIListLookup(VendoListType.Clients)]
		[DisplayName("Nabywca")]
		public int? BuyerClient
		{
			get { return Model.BuyerClientId; }
			// SetValue receives the property name plus a getter and a setter for
			// Model.BuyerClientId. Description, PriceGroupId and WarehouseId follow the same
			// pattern.
			set { this.SetValue(nameof(BuyerClient), () => Model.BuyerClientId, v => Model.BuyerClientId = v, value); }
		}
		public object BuyerClientLink
		{
			// Link target for the buyer field, built from the client type and Model.BuyerClientId.
			get { return EntityTypeAndId.Create<Client>(Model.BuyerClientId); }
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(1, ColumnSpan = 2)]
		[UIString(UIStringType.MultiLine, 1, 12)]
		[DisplayName("Opis")]
		public string Description
		{
			get { return Model.Description; }
			set { this.SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value); }
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(2, 0)]
		[VendoUILookup(nameof(PriceGroupsLookup))]
		[DisplayName("Grupa cenowa")]
		public int PriceGroupId
		{
			get { return Model.PriceGroupId; }
			set { this.SetValue(nameof(PriceGroupId), () => Model.PriceGroupId, v => Model.PriceGroupId = v, value); }
		}
		IItemLookup _priceGroupsLookup;
		/// <summary>
		/// Created on first use and cached, filtered to the price groups predefined for documents.
		/// </summary>
		public IItemLookup PriceGroupsLookup => this._priceGroupsLookup ?? (_priceGroupsLookup = VendoUILookup.Create(VendoDictionaryType.PriceGroup, filter: PredefinedFilters.PriceGroups.ForDocuments));
		/// <summary>
		/// The price group is shown but not editable here, even though the property has a setter.
		/// </summary>
		public bool PriceGroupIdCanWrite { get { return false; } }

		[UIGroup(nameof(GroupBasic))]
		[UILayout(3, ColumnSpan = 0)]
		[VendoUIDictionary(VendoDictionaryType.Warehouse)]
		[DisplayName("Magazyn")]
		public int WarehouseId
		{
			get { return Model.WarehouseId; }
			set { this.SetValue(nameof(WarehouseId), () => Model.WarehouseId, v => Model.WarehouseId = v, value); }
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(4, ColumnSpan = 0)]
		[VendoUIDictionary(VendoDictionaryType.Branch)]
		[DisplayName("Oddział")]
		public int? BranchId
		{
			// No setter, so the branch is display only.
			get { return Model.BranchId; }
		}

		[UIGroup(nameof(GroupValues))]
		[UILayout(0, 0)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		[DisplayName("Wartość netto")]
		public decimal NetValue
		{
			get { return Model.NetValue; }
		}

		[UIGroup(nameof(GroupValues))]
		[UILayout(0, 1)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		[DisplayName("VAT")]
		public decimal VatValue
		{
			get { return Model.VatValue; }
		}

		[UIGroup(nameof(GroupValues))]
		[UILayout(1, 0)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		[DisplayName("Wartość brutto")]
		public decimal GrossValue
		{
			get { return Model.GrossValue; }
		}
		#endregion

		[Obsolete("Initalize using VendoAsyncClassFactory", true)]
		public DocumentDraftGeneralVM() { }
	}
}
