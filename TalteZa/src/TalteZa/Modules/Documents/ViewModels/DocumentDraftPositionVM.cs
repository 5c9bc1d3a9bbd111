/*
 * Edits one position of a draft document and keeps its derived amounts in step. Changing Quantity
 * or NetPrice recomputes the line values, rounded to CurrencyDecimalPlaces, and then recomputes
 * the copies converted into the document's currency. The parent document is loaded lazily from the
 * offline repository. The constructor already needs it for the payment form lookup and the first
 * currency conversion. GrossPrice is derived only and is never set directly.
 */
using System;
using ELMEVEX.UI.Attributes;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.ViewModels;
using Res = TalteZa.Resources.Names;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentDraftPositionController))]
    public class DocumentDraftPositionVM : LogicEntityVM<DocumentPosition>
    {
        public ICurrency Currency { get; }

        public IUnit Unit { get; }

        public IPaymentForm PaymentForm { get; }

        public int CurrencyDecimalPlaces => 2;

        public string CurrencyCode => Currency?.Code;

        /// <summary>
        /// Zero decimal places when no unit is found for UnitId.
        /// </summary>
        public int UnitDecimalPlaces => Unit?.Accuracy ?? 0;

        public string UnitCode => Unit?.Code;

        [UILayout(0)]
        public string GroupQuantityPrice => Res.QuantityPrice;

        public Document Document
        {
            get
            {
                // Loaded on first access and cached; if Get returns null, the lookup is tried
                // again on the next access.
                if (_document == null)
                {
                    _document = ((IRepository<Document>)UnitOfWork.s_offline.DocumentRepository).Get(Model.DocumentId);
                }

                return _document;
            }
        }

        [UIGroup(nameof(GroupQuantityPrice))]
        [UIString(UIStringType.Memo)]
        [UILabel(LinkProperty = nameof(NameLink))]
        [UILayout(Row = 0, Column = 0, ColumnSpan = 2)]
        public string Name
        {
            get
            {
                return Model.Name;
            }
            set
            {
                SetValue(nameof(Name), () => Model.Name, a => Model.Name = a, value);
            }
        }

        public object NameLink => EntityTypeAndId.Create<Article>(Model.ArticleId);

        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(Row = 1, Column = 0)]
        [UIKeyboard(UIKeyboardEnterBehavior.AcceptNumericAndGoNext)]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
        public decimal Quantity
        {
            get
            {
                return Model.Quantity;
            }
            set
            {
                if (SetValue(nameof(Quantity), () => Model.Quantity, a => Model.Quantity = a, value))
                {
                    // Values use the stored prices and Math.Round's default banker's rounding.
                    // Quantity 3 with NetPrice 0.785 gives 2.355, which rounds to 2.36, while
                    // 2.345 would round to 2.34.
                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces);
                    RefreshDocumentValues();
                }
            }
        }

        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(Row = 1, Column = 1)]
        [UIKeyboard(UIKeyboardEnterBehavior.AcceptNumericAndGoNext)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal NetPrice
        {
            get
            {
                return Model.NetPrice;
            }
            set
            {
                if (SetValue(nameof(NetPrice), () => Model.NetPrice, a => Model.NetPrice = a, value))
                {
                    // GrossPrice is recalculated first because the GrossValue line below
                    // multiplies by it.
                    Model.GrossPrice = PriceHelper.GetGrossPrice(Model.NetPrice, Model.VatRatePercent);
                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces);
                    RefreshDocumentValues();
                }
            }
        }

        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(Row = 2, Column = 1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossPrice => Model.GrossPrice;

        /// <summary>
        /// GrossPrice has no setter and changes only as a side effect of setting NetPrice.
        /// </summary>
        public bool GrossPriceCanWrite => false;

        private Document _document = null;

        public DocumentDraftPositionVM(DocumentPosition model)
            : base(model
        )
        {
            Currency = DbDictionaries.GetCurrency(Model.CurrencyId);
            Unit = DbDictionaries.GetUnit(Model.UnitId);
            // Reading Document here means that constructing the view model already loads the
            // parent document from the offline store.
            PaymentForm = DbDictionaries.GetPaymentForm(Document.PaymentFormId);
            RefreshDocumentValues();
        }

        public void RefreshDocumentValues()
        {
            // e converts from the position's currency to the document's by dividing their exchange
            // rates. A position rate of 4.0 and a document rate of 1.0 give e = 4, so a NetPrice
            // of 10.00 becomes 40.00. Each converted figure is rounded to two places regardless of
            // CurrencyDecimalPlaces, and both rates are looked up again rather than taken from the
            // cached Currency.
            decimal e = DbDictionaries.GetCurrency(Model.CurrencyId).Exchange / DbDictionaries.GetCurrency(Document.CurrencyId).Exchange;
            Model.NetPriceDocumentCurrency = Math.Round(Model.NetPrice * e, 2);
            Model.GrossPriceDocumentCurrency = Math.Round(Model.GrossPrice * e, 2);
            Model.NetValueDocumentCurrency = Math.Round(Model.NetValue * e, 2);
            Model.GrossValueDocumentCurrency = Math.Round(Model.GrossValue * e, 2);
        }
    }
}
