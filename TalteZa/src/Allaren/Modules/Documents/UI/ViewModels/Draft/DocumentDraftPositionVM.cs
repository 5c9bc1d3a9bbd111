/*
 * Dialog view model for editing one position of a draft document: name, quantity and net price are
 * editable, gross price is shown read-only. Changing quantity or net price recomputes the
 * position's values in its own currency, rounded to two places, then converts prices and values
 * into the document's currency. InitializeAsync must finish first, since it loads the currency,
 * unit, parent document and payment form that these recalculations and displays use.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Utils;
using Allaren.Framework;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Data.Entities;
using Allaren.Data;
using Allaren.UI.ViewModels;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.UI.Controllers.Draft;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.ViewModels.Draft
{
	[UIWindow(UIWindowType.Dialog)]
	[UIController(typeof(Controllers.Draft.DocumentDraftPositionController))]
	public class DocumentDraftPositionVM : LogicEntityVM<DocumentPosition>
	{
		#region Properties

		[DisplayName("Waluta")]
		public ICurrency Currency { get; private set; }
		public IUnit Unit { get; private set; }
		[DisplayName("Forma płatności")]
		public IPaymentForm PaymentForm { get; private set; }

		#region UI
		/// <summary>
		/// Also the rounding precision in the setters, so changing it alters stored values, not
		/// only display.
		/// </summary>
		public int CurrencyDecimalPlaces { get { return 2; } }
		public string CurrencyCode { get { return Currency?.Code; } }
		/// <summary>
		/// Zero decimal places when no unit was found.
		/// </summary>
		public int UnitDecimalPlaces { get { return Unit?.Accuracy ?? 0; } }
		public string UnitCode { get { return Unit?.Code; } }
		[UIGroup]
		[UILayout(0)]
		public string GroupQuantityPrice { get { return TX("Ilość i cena"); } }
		#endregion
		[DisplayName("Dokument")]
		public Document Document { get; private set; }
		[UIGroup(nameof(GroupQuantityPrice))]
		[UIString(UIStringType.MultiLine, 1, 12)]
		[UILink(LinkProperty = nameof(NameLink))]
		[UILayout(0, 0, ColumnSpan = 2)]
		[DisplayName("Nazwa")]
		public string Name
		{
			get { return Model.Name; }
			set { this.SetValue(nameof(Name), () => Model.Name, v => Model.Name = v, value); }
		}
		/// <summary>
		/// Link target built from the position's article id.
		/// </summary>
		public object NameLink { get { return EntityTypeAndId.Create<Article>(Model.ArticleId); } }
		[UIGroup(nameof(GroupQuantityPrice))]
		[UILayout(1, 0)]
		[UIKeyboard(UIKeyboardEnterBehavior.MoveDown)]
		[UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
		[DisplayName("Ilość")]
		public decimal Quantity
		{
			get { return Model.Quantity; }
			set
			{
				// Values are recomputed only when SetValue reports a change; e.g. quantity 3 at
				// net price 10.005 gives 30.015, which Math.Round's default to-even rounding makes
				// 30.02.
				if (this.SetValue(nameof(Quantity), () => Model.Quantity, v => Model.Quantity = v, value))
				{
					Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, this.CurrencyDecimalPlaces);
					Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, this.CurrencyDecimalPlaces);
					RefreshDocumentValues();
				}
			}
		}
		[UIGroup(nameof(GroupQuantityPrice))]
		[UILayout(1, 1)]
		[UIKeyboard(UIKeyboardEnterBehavior.MoveDown)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		[DisplayName("Cena netto")]
		public decimal NetPrice
		{
			get { return Model.NetPrice; }
			set
			{
				if (this.SetValue(nameof(NetPrice), () => Model.NetPrice, v => Model.NetPrice = v, value))
				{
					// Gross price follows from net price and the position's VAT rate; it has no
					// setter, so this is the only place it changes.
					Model.GrossPrice = PriceHelper.GetGrossPrice(Model.NetPrice, Model.VatRatePercent);
					Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, this.CurrencyDecimalPlaces);
					Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, this.CurrencyDecimalPlaces);
					RefreshDocumentValues();
				}
			}
		}
		[UIGroup(nameof(GroupQuantityPrice))]
		[UILayout(2, 1)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		[DisplayName("Cena brutto")]
		public decimal GrossPrice { get { return Model.GrossPrice; } }
		public bool GrossPriceCanWrite { get { return false; } }

		#endregion

		[Obsolete("Initalize using VendoAsyncClassFactory", true)]
		public DocumentDraftPositionVM() { }
		public override async Task InitializeAsync()
		{
			await base.InitializeAsync();
			this.Currency = VendoDictionaries.GetCurrency(Model.CurrencyId);
			this.Unit = VendoDictionaries.GetUnit(Model.UnitId);
			// The document must load before the payment form and the currency conversion, both of
			// which read it.
			this.Document = VendoUnitOfWork.GetUnit(false).GetRepository<IDocumentRepository>().Get(Model.DocumentId);
			this.PaymentForm = VendoDictionaries.GetPaymentForm(Document.PaymentFormId);
			this.RefreshDocumentValues();
		}
		public void RefreshDocumentValues()
		{
			// Ratio of the position currency's exchange value to the document currency's; e.g. 4.0
			// against 1.0 gives 4, so net price 2.50 becomes 10.00. Both currencies are looked up
			// again here rather than taken from Currency.
			var exchange = VendoDictionaries.GetCurrency(Model.CurrencyId).Exchange / VendoDictionaries.GetCurrency(Document.CurrencyId).Exchange;
			Model.NetPriceDocumentCurrency = Math.Round(Model.NetPrice * exchange, 2);
			Model.GrossPriceDocumentCurrency = Math.Round(Model.GrossPrice * exchange, 2);
			Model.NetValueDocumentCurrency = Math.Round(Model.NetValue * exchange, 2);
			Model.GrossValueDocumentCurrency = Math.Round(Model.GrossValue * exchange, 2);
		}
	}
}
