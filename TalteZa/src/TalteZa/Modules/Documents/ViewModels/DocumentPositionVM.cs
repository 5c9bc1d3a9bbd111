/*
 * Edits one document position and keeps its derived amounts consistent. Setting quantity, net
 * price, gross price or discount recomputes the other price fields and the net and gross values,
 * rounded to two places away from zero, and RefreshDocumentValues then converts them into the
 * document currency. The owning document and the article are loaded lazily from the UnitOfWork
 * repositories and drive permissions, labels and validation. The constructor resolves currency,
 * unit, payment form and stock quantity once and remembers the saved quantity, so the stock limit
 * can add it back. Validate runs offline business checks and always finishes with the base
 * validation.
 */
using ELMEVEX.UI.Attributes;
using Allaren.App;
using Allaren.Data;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.UserFields;
using TalteZa.Entities;
using TalteZa.Resources;
using System;
using System.ComponentModel.DataAnnotations;
using ELMEVEX.Data;
using TalteZa.Data.Settings;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Articles;
using TalteZa.Data;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentPositionController))]
    [UIView(StartupActiveMember = nameof(Quantity))]
    public class DocumentPositionVM : LogicEntityVM<DocumentPosition>
    {
        private Document _document;
        private Article _article;
        private UserFieldsVM _userFields;
        /// <summary>
        /// Quantity this position held when it was opened: the stored quantity for a saved position
        /// (Id has a value), zero for a new one. It is added to TraderQuantity in both the label
        /// and the limit check, so the position's own saved amount counts toward its limit.
        /// </summary>
        private decimal m_previousQuantity;

        public Document Document
        {
            get
            {
                // Loaded on first access and cached; if the repository returns null, the field
                // stays null and the next access queries again.
                if (_document == null)
                    _document = UnitOfWork.Instance.DocumentRepository.Get(Model.DocumentId);
                return _document;
            }
        }

        public Article Article
        {
            get
            {
                // Cached the same way as Document, keyed by the position's ArticleId.
                if (_article == null)
                    _article = UnitOfWork.Instance.ArticleRepository.Get(Model.ArticleId);
                return _article;
            }
        }

        /// <summary>
        /// Currency, Unit, PaymentForm and TraderQuantity are resolved once in the constructor and
        /// are not refreshed afterwards.
        /// </summary>
        public ICurrency Currency { get; }

        public IUnit Unit { get; }

        public IPaymentForm PaymentForm { get; }

        public decimal? TraderQuantity { get; }

        public string PercentUnit => "%";

        public string CurrencyCode => Currency?.Code;

        /// <summary>
        /// Fixed at two places; every price and value rounding in this class uses it, and
        /// RefreshDocumentValues uses a literal 2 as well.
        /// </summary>
        public int CurrencyDecimalPlaces => 2;

        /// <summary>
        /// Uses the unit's own accuracy and falls back to the list decimal places from settings
        /// when Unit is null.
        /// </summary>
        public int UnitDecimalPlaces => Unit?.Accuracy ?? SettingsManager.Current.ListNumberOfDecimalPlaces;

        public string UnitCode => Unit?.Code;

        /// <summary>
        /// Editable when the document is a draft or the user may modify documents of this kind, and
        /// in both cases only if Document.CanWrite agrees; UserFields reads this through a lambda,
        /// so it is evaluated on each use.
        /// </summary>
        public bool CanWrite => (Document.EKindId == EDocumentKind.Draft || AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyHandlowe_Rezerwacja_Modyfikacja, Document.KindId)) && Document.CanWrite(Document);

        [UILayout(0)]
        public string GroupQuantityPrice => Names.QuantityPrice;

        [UILayout(1)]
        public string GroupSummary => Names.Summary;

        /// <summary>
        /// Same kind-scoped permission as CanReadPrices, so users who cannot see prices also do not
        /// see the summary group.
        /// </summary>
        public bool GroupSummaryCanRead => AllarenPermissionManager.HasPermission(UprawnienieTyp.UprawnienieDoPodgladuZrealizowanychCen, Document.KindId);


        [UIGroup(nameof(GroupQuantityPrice) )]
        [UIString(UIStringType.String)]
        [UILabel(LinkProperty = nameof(NameLink))]
        [UILayout(0, 0, ColumnSpan = 2)]
        public string Name
        {
            get { return Model.Name; }
            set { SetValue(nameof(Name), () => Model.Name, x => Model.Name = x, value); }
        }
        public bool NameCanWrite => AllarenPermissionManager.HasPermission(UprawnienieTyp.UprawnienieDoModyfikowaniaNazwy, Document.KindId);

        /// <summary>
        /// Links the name label to the article entity by the position's ArticleId.
        /// </summary>
        public object NameLink => EntityTypeAndId.Create<Article>(Model.ArticleId);

        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(1, 0)]
        [UILabel(TextProperty = nameof(QuantityName))]
        [UIKeyboard(UIKeyboardEnterBehavior.Button)]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
        public decimal Quantity
        {
            get { return Model.Quantity; }
            set
            {
                // Derived values are recomputed only when SetValue reports a change; e.g. quantity
                // 3 at net price 1.005 gives 3.015, which rounds away from zero to 3.02.
                if (SetValue(nameof(Quantity), () => Model.Quantity, x => Model.Quantity = x, value))
                {
                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);

                    RefreshDocumentValues();
                }
            }
        }

        [UIBrowsable(false)]
        public string QuantityName
        {
            get
            {
                // For article kinds where RestrictStates is true, the label also shows the
                // available limit; with TraderQuantity 10 and a saved quantity 2 it shows 12
                // followed by the unit code, the same sum Validate enforces.
                if (ArticleHelper.RestrictStates(Article.EKind))
                    return $"{Names.Quantity} [{TraderQuantity + m_previousQuantity} {UnitCode}]";

                return Names.Quantity;
            }
        }

        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(1, 1)]
        [UIKeyboard(UIKeyboardEnterBehavior.Button)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal NetPrice
        {
            get { return Model.NetPrice; }
            set
            {
                // A new net price recomputes the discount against the net base price and the gross
                // price from the VAT rate, then both values; the gross price is taken from
                // PriceHelper as returned, without rounding.
                if (SetValue(nameof(NetPrice), () => Model.NetPrice, x => Model.NetPrice = x, value))
                {
                    Model.DiscountPercent = PriceHelper.GetDiscountPercent(Model.NetPrice, Model.NetBasePrice);
                    Model.GrossPrice = PriceHelper.GetGrossPrice(Model.NetPrice, Model.VatRatePercent);

                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);

                    RefreshDocumentValues();
                }
            }
        }

        public bool NetPriceCanRead => CanReadPrices;

        /// <summary>
        /// Receipts cannot have their net price edited directly; for them the DiscountPercent
        /// setter derives net from gross instead.
        /// </summary>
        public bool NetPriceCanWrite => CanWritePrices && Document.EKindId != EDocumentKind.Receipt;


        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(2, 1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossPrice
        {
            get { return Model.GrossPrice; }
            set
            {
                if (SetValue(nameof(GrossPrice), () => Model.GrossPrice, x => Model.GrossPrice = x, value))
                {
                    // Derivations run only on gross-issued documents, which are also the only ones
                    // where GrossPriceCanWrite is true; otherwise only the gross price field
                    // itself changes.
                    if (Document.IsGrossIssued)
                    {
                        Model.DiscountPercent = PriceHelper.GetDiscountPercent(Model.GrossPrice, Model.GrossBasePrice);
                        Model.NetPrice = PriceHelper.GetNetPrice(Model.GrossPrice, Model.VatRatePercent);
                        
                        Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                        Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);

                        RefreshDocumentValues();
                    }
                }
            }
        }

        public bool GrossPriceCanRead => CanReadPrices;

        public bool GrossPriceCanWrite => Document.IsGrossIssued;


        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(2, 0)]
        [UINumeric(UnitProperty = nameof(PercentUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal DiscountPercent
        {
            get { return Model.DiscountPercent; }
            set
            {
                if (SetValue(nameof(DiscountPercent), () => Model.DiscountPercent, x => Model.DiscountPercent = x, value))
                {
                    // Receipts work from the gross base price and derive net from gross, while
                    // every other kind works from the net base price and derives gross from net.
                    // Both prices are rounded to two places before the values are computed from
                    // them.
                    if (Document.EKindId != EDocumentKind.Receipt)
                    {
                        Model.NetPrice = Math.Round(PriceHelper.GetValyeByDiscount(Model.DiscountPercent, Model.NetBasePrice), CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                        Model.GrossPrice = Math.Round(PriceHelper.GetGrossPrice(Model.NetPrice, Model.VatRatePercent), CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        Model.GrossPrice = Math.Round(PriceHelper.GetValyeByDiscount(Model.DiscountPercent, Model.GrossBasePrice), CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                        Model.NetPrice = Math.Round(PriceHelper.GetNetPrice(Model.GrossPrice, Model.VatRatePercent), CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                    }

                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces, MidpointRounding.AwayFromZero);

                    RefreshDocumentValues();
                }
            }
        }

        public bool DiscountPercentCanRead => CanReadPrices;

        public bool DiscountPercentCanWrite => CanWritePrices;


        [UIBrowsable(false)]
        public bool CanReadPrices => AllarenPermissionManager.HasPermission(UprawnienieTyp.UprawnienieDoPodgladuZrealizowanychCen, Document.KindId);

        [UIBrowsable(false)]
        public bool CanWritePrices => AllarenPermissionManager.HasPermission(UprawnienieTyp.UprawnienieDoModyfikowaniaCen);


        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(order: 3, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM UserFields => GetOrCreateChild(ref _userFields, () => UserFieldsVM.Create<DocumentPosition>(Model,
            new UserFieldsOptions { CustomKind = Document.GetKind(), CanWrite = () => this.CanWrite }));


        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(order: 4, ColumnSpan = 2)]
        [UIString(UIStringType.String)]
        public string Description
        {
            get { return Model.Description; }
            set
            {
                SetValue(nameof(Description), () => Model.Description, x => Model.Description = x, value);
            }
        }

        [UIGroup(nameof(GroupSummary))]
        [UILayout(0, 0)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal NetValue => Model.NetValue;

        [UIGroup(nameof(GroupSummary))]
        [UILayout(0, 1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossValue => Model.GrossValue;


        /// <summary>
        /// Runs after the base constructor has set Model; reading Document here dereferences it and
        /// triggers its lazy load.
        /// </summary>
        public DocumentPositionVM(DocumentPosition model) : base(model)
        {
            Currency = DbDictionaries.GetCurrency(Model.CurrencyId);
            Unit = DbDictionaries.GetUnit(Model.UnitId);
            PaymentForm = DbDictionaries.GetPaymentForm(Document.PaymentFormId);
            // Stock available for this article in the document's warehouse, read once at
            // construction.
            TraderQuantity = UnitOfWork.Instance.ArticleStateRepository.GetTraderQuantity(Model.ArticleId, Document.WarehouseId);
            m_previousQuantity = model.Id.HasValue ? model.Quantity : decimal.Zero;

            // Fills the document-currency fields for the loaded values before any edit.
            RefreshDocumentValues();
        }

        /// <summary>
        /// Converts the position's prices and values into the document's currency by the ratio of
        /// the two currencies' Exchange values and rounds each to two places. E.g. position
        /// Exchange 4.00 and document Exchange 1.00 give a factor of 4, so a net price of 2.50
        /// becomes 10.00. Each setter calls this after its own recalculation, so the converted
        /// fields follow the latest values.
        /// </summary>
        public void RefreshDocumentValues()
        {
            var exchange = DbDictionaries.GetCurrency(Model.CurrencyId).Exchange / DbDictionaries.GetCurrency(Document.CurrencyId).Exchange;

            Model.NetPriceDocumentCurrency = Math.Round(Model.NetPrice * exchange, 2, MidpointRounding.AwayFromZero);
            Model.GrossPriceDocumentCurrency = Math.Round(Model.GrossPrice * exchange, 2, MidpointRounding.AwayFromZero);
            Model.NetValueDocumentCurrency = Math.Round(Model.NetValue * exchange, 2, MidpointRounding.AwayFromZero);
            Model.GrossValueDocumentCurrency = Math.Round(Model.GrossValue * exchange, 2, MidpointRounding.AwayFromZero);
        }

        public override void Validate(IModelStateBuilder stateBuilder)
        {
            try
            {
                // Online positions whose article has ContainsProductionExcel set skip all checks
                // here; the finally block still runs the base validation.
                if (AppContext.IsOnline && Article.ContainsProductionExcel)
                    return;

                // All remaining business checks run only offline; online, only the base validation
                // in finally applies.
                if (!AppContext.IsOnline)
                {
                    var edkind = this.Document.EKindId;

                    // A zero net price is an error except for drafts and the internal, external
                    // reception and internal order kinds listed.
                    if (this.NetPrice == 0.0m &&
                        !edkind.In(EDocumentKind.Draft,
                                   EDocumentKind.InternalIssue,
                                   EDocumentKind.InternalReception,
                                   EDocumentKind.ExternalReception,
                                   EDocumentKind.InternalOrderMinus))
                        stateBuilder.AddError(nameof(NetPrice), "Cena nie może być zerowa");

                    if (this.Quantity <= 0.0m)
                        stateBuilder.AddError(nameof(Quantity), "Ilość nie może być zerowa");

                    // The stock limit applies to external and internal issues and inter-warehouse
                    // shifts, and to invoices and receipts only for restricted article kinds when
                    // the user lacks the standard access permission. When TraderQuantity is null
                    // the limit is null, the lifted comparison is false, and no error is added.
                    if (edkind.In(EDocumentKind.ExternalIssue, EDocumentKind.InternalIssue, EDocumentKind.InterWarehouseShift) ||
                        edkind.In(EDocumentKind.Invoice, EDocumentKind.Receipt) && ArticleHelper.RestrictStates(this.Article.EKind) && !AllarenPermissionManager.HasPermission(UprawnienieTyp.StandardowyZakresDostepu))
                    {
                        var v = Quantity;
                        var maxQuantity = TraderQuantity + m_previousQuantity;

                        if(v > maxQuantity)
                            stateBuilder.AddError(nameof(Quantity), $"Ilość nie może przekraczać limitu {TraderQuantity + m_previousQuantity} {UnitCode}");
                    }


                    // Discounts above the configured maximum are rejected unless the user holds
                    // the permission to exceed it; a discount equal to the maximum passes.
                    if (SettingsManager.Current.MaximumDiscount < this.DiscountPercent &&
                        !AllarenPermissionManager.HasPermission(UprawnienieTyp.UprawnienieDoWyjscianPozaRamyDopuszczalnejWartosciRabatu))
                    {
                        stateBuilder.AddError(nameof(DiscountPercent), $"Rabat nie może przekroczyć {SettingsManager.Current.MaximumDiscount}%");
                    }


                    if (this.Document.BuyerClientId != null && this.Document.BuyerClientId != 0)
                    {
                        // The credit limit is looked up only for non-draft documents whose payment
                        // form is known and not cash-like; a null PaymentForm makes the comparison
                        // with false fail, so the check is skipped. The position's own Id is
                        // passed along with the buyer.
                        var limit = this.Document.EKindId != EDocumentKind.Draft && PaymentForm?.IsLikeCash == false ?
                                    UnitOfWork.Instance.DocumentRepository.GetCreditLimit(this.Document.BuyerClientId.Value, this.Model.Id) : null;

                        if (limit != null)
                        {
                            // The net value is converted with the model's CurrencyExchange before
                            // it is compared with the limit.
                            var v = PriceHelper.GetValueInCurrency(this.NetValue, decimal.One, this.Model.CurrencyExchange);

                            if (v > limit)
                            {
                                stateBuilder.AddError(nameof(NetValue), $"Przekroczono limit kredytowy: {limit}PLN");
                            }
                        }
                    }

                    if (this.Document.EKindId != EDocumentKind.Draft && !AppContext.IsOnline)
                    {
                        // Minimum price check: the helper may replace price through the ref
                        // argument, and any exception it throws becomes a NetPrice error carrying
                        // its message.
                        var kind = TalteZa.Data.DbDictionaries.GetDocumentKind(this.Document.KindId);

                        if (kind != null)
                        {
                            var price = this.Model.NetPrice;

                            try
                            {
                                DocumentPricesHelper.CheckBelowMinimumPrice(kind, this.Article, this.Model.NetPrice, ref price);
                            }
                            catch (Exception ex)
                            {
                                stateBuilder.AddError(nameof(NetPrice), ex.Message);
                            }

                            // An adjusted price goes through the NetPrice setter, so discount,
                            // gross price and values are recomputed; the empty property name then
                            // raises change notification for all properties.
                            if (price != this.Model.NetPrice)
                            {
                                this.NetPrice = price;
                                this.CallPropertyChanged("");
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                // Any exception in the checks above is reported as one general error with an empty
                // member name instead of propagating.
                stateBuilder.AddError("", "Błąd podczas walidacji");
            }
            finally
            {
                // Runs on every path, including the early return and after a caught exception.
                base.Validate(stateBuilder);
            }
        }

        public override string ToString()
        {
            return Names.DocumentPosition;
        }
    }
}
