/*
 * Edits a single document position in a modal card: quantity, prices, discount, name, dates and
 * user fields on the DocumentPosition model. InitializeAsync loads the parent document, article,
 * currency, unit, payment form and trader quantity, then Initialize derives read and write flags
 * from permissions and document kind. Editing quantity, net price, gross price or discount
 * recomputes the linked prices and rounded values. RefreshDocumentValues then converts them into
 * the document's currency. Validate checks price, quantity, stock limit, discount cap, credit
 * limit and minimum price. ShouldUpsertModel refuses to save once the document is closed.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ViewModels;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Core;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Data.Settings;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Warehouses.Data.Repositories;
using Allaren.Modules.Warehouses.Logic;
using Allaren.UI.Tabs;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.UI.ViewModels;
using TalteZa.Modules.Articles;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIWindow(UIWindowType.Modal)]
    [UIController(typeof(Controllers.DocumentPositionController))]
    [UIView(StartupActiveMember = nameof(Quantity))]
    public class DocumentPositionVM : LogicEntityVM<DocumentPosition>
    {
        private UserFieldsVM _userFields;

        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public DocumentPositionVM() : base()
        {
        }

        #region Properties
        [DisplayName("Dokument")]
        public Document Document { get; private set; }

        [DisplayName("Towar")]
        public Article Article { get; private set; }

        [DisplayName("Waluta")]
        public ICurrency Currency { get; private set; }

        public IUnit Unit { get; private set; }

        [DisplayName("Forma płatności")]
        public IPaymentForm PaymentForm { get; private set; }

        /// <summary>
        /// Quantity of the article in the document's warehouse, read once in InitializeAsync. It
        /// may be null.
        /// </summary>
        public decimal? TraderQuantity { get; private set; }

        /// <summary>
        /// The quantity this position held when the card opened, or 0 for a new one. The limit is
        /// TraderQuantity plus this: 8 in stock and a saved quantity of 2 allow up to 10.
        /// </summary>
        private decimal m_previousQuantity;

        public string PercentUnit => "%";

        public string CurrencyCode => Currency?.Code;

        /// <summary>
        /// Prices and values are always rounded to two decimals here, whatever the currency.
        /// </summary>
        public int CurrencyDecimalPlaces => 2;

        /// <summary>
        /// The unit's accuracy sets the quantity's decimals, with 0 when there is no unit.
        /// </summary>
        public int UnitDecimalPlaces => Unit?.Accuracy ?? 0;

        public string UnitCode => Unit?.Code;

        public bool CanWrite { get; private set; }

        #endregion

        #region Group: Ilość i cena

        [UIGroup] [UILayout(53)]
        public string GroupQuantityPrice => NetTranslationsHelper._TX("Ilość i cena");


        [DisplayName("Nazwa")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(0, 0, ColumnSpan = 2)]
        [UIString(UIStringType.Text, 1, 12)]
        [UILink(LinkProperty = nameof(NameLink))]
        public string Name
        {
            get { return Model.Name; }
            set { SetValue(nameof(Name), () => Model.Name, v => Model.Name = v, value); }
        }
        public bool NameCanWrite { get; private set; }

        public object NameLink => EntityTypeAndId.Create<Article>(Model.ArticleId);

        [DisplayName("Ilość")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(1, 0)]

        [UILabel(TextProperty = nameof(QuantityName))]
        [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
        [UIKeyboard(UIKeyboardEnterBehavior.NextControl)]
        public decimal Quantity
        {
            get { return Model.Quantity; }
            set
            {
                if (SetValue(nameof(Quantity), () => Model.Quantity,
                    v => Model.Quantity = v, value))
                {
                    // Values are recomputed from the current prices and rounded to two decimals.
                    // Math.Round on decimal uses banker's rounding, and 3 × 12.333 = 36.999
                    // becomes 37.00. RefreshDocumentValues must run afterwards so the
                    // document-currency copies follow.
                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces);
                    RefreshDocumentValues();
                }
            }
        }

        [UIBrowsable(false)]
        public string QuantityName
        {
            get
            {
                // A plain label is used unless the article restricts states. Then the label shows
                // the limit and unit code in brackets, for example the label followed by 10 and
                // the unit code. A null TraderQuantity makes the sum null, which formats as empty.
                if (Article == null || !Article.EKind.RestrictStates())
                    return NetTranslationsHelper._TX("Ilość");

                return string.Format("{0} [{1} {2}]", NetTranslationsHelper._TX("Ilość"),
                            TraderQuantity + m_previousQuantity, UnitCode);
            }
        }

        [DisplayName("Cena netto")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(1, 1)]

        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        [UIKeyboard(UIKeyboardEnterBehavior.NextControl)]
        public decimal NetPrice
        {
            get { return Model.NetPrice; }
            set
            {
                if (SetValue(nameof(NetPrice), () => Model.NetPrice,
                    v => Model.NetPrice = v, value))
                {
                    // The discount is recomputed against the net base price and the gross price is
                    // derived from VAT. This must come before the values below, since GrossValue
                    // uses GrossPrice.
                    Model.DiscountPercent = PriceHelper.GetDiscountPercent(Model.NetPrice, Model.NetBasePrice);
                    Model.GrossPrice = PriceHelper.GetGrossPrice(Model.NetPrice, Model.VatRatePercent);

                    Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces);
                    Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces);
                    RefreshDocumentValues();
                }
            }
        }
        public bool NetPriceCanRead { get; private set; }
        public bool NetPriceCanWrite { get; private set; }


        [DisplayName("Cena brutto")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(2, 1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossPrice
        {
            get { return Model.GrossPrice; }
            set
            {
                if (SetValue(nameof(GrossPrice), () => Model.GrossPrice,
                    v => Model.GrossPrice = v, value))
                {
                    // Only on gross-issued documents does a gross price edit flow on. Anywhere
                    // else just GrossPrice is stored, and the net price and values stay as they
                    // were.
                    if (Document.IsGrossIssued)
                    {
                        // The mirror of the NetPrice setter: the discount comes from the gross
                        // base price and the net price from VAT, then both values are rounded.
                        Model.DiscountPercent = PriceHelper.GetDiscountPercent(Model.GrossPrice, Model.GrossBasePrice);
                        Model.NetPrice = PriceHelper.GetNetPrice(Model.GrossPrice, Model.VatRatePercent);

                        Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces);
                        Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces);
                        RefreshDocumentValues();
                    }
                }
            }
        }
        public bool GrossPriceCanRead { get; private set; }
        public bool GrossPriceCanWrite { get; private set; }

        [DisplayName("Rabat")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(2, 0)]
        [UINumeric(UnitProperty = nameof(PercentUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal DiscountPercent
        {
            get { return Model.DiscountPercent; }
            set
            {
                // Delegates so that code outside the binding can apply a discount with the same
                // price recalculation.
                SetDiscountPercent(value);
            }
        }
        public bool DiscountPercentCanRead { get; private set; }
        public bool DiscountPercentCanWrite { get; private set; }

        #endregion

        #region Group: Pola użytkownika

        [DisplayName("Pola użytkownika")]
        [UIGroup(nameof(GroupUserFields))]
        [UILayout(3, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM UserFields { get; private set; }
        public bool UserFieldsCanWrite { get; private set; }

        [UIGroup] [DisplayName("Parametry")] [UILayout(56)]
        public string GroupUserFields => NetTranslationsHelper._TX("Parametry");
        public bool GroupUserFieldsCanRead { get; private set; }

        #endregion

        #region Group: Dodatkowe

        [DisplayName("Opis")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(4, ColumnSpan = 2)]
        [UIString(UIStringType.Text, 1, 12)]
        public string Description { get => Model.Description; set => SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value); }

        [DisplayName("Data realizacji")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(5, Column = 0)]
        [UIDateTime(UIDateTimeType.DateShortDay)]
        public DateTime? RealizationDate
        {
            get { return Model.RealizationDate; }
            set { Model.RealizationDate = value; }
        }
        public bool RealizationDateCanRead { get; private set; }

        [DisplayName("Data u klienta")]
        [UIGroup(nameof(GroupQuantityPrice))]
        [UILayout(5, Column = 1)]
        [UIDateTime(UIDateTimeType.DateShortDay)]
        public DateTime? ClientRealizationDate
        {
            get { return Model.ClientRealizationDate; }
            set { Model.ClientRealizationDate = value; }
        }
        public bool ClientRealizationDateCanRead { get; private set; } = true;

        [UILayout(199)]
        public object Scenario { get; set; }
        public bool ScenarioCanRead { get; private set; }

        #endregion

        #region Group: Podsumowanie

        [UIGroup] [UILayout(60)]
        public string GroupSummary => NetTranslationsHelper._TX("Podsumowanie");

        [DisplayName("Wartość netto")]
        [UIGroup(nameof(GroupSummary))]
        [UILayout(0, 0)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal NetValue => Model.NetValue;

        [DisplayName("Wartość brutto")]
        [UIGroup(nameof(GroupSummary))]
        [UILayout(0, 1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossValue => Model.GrossValue;

        public bool GroupSummaryCanRead { get; private set; }

        #endregion

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The document is loaded first, because the payment form and trader quantity below
            // read its PaymentFormId and WarehouseId.
            Document = AllarenUnitOfWork.Instance.GetRepository<IDocumentRepository>().Get(Model.DocumentId);
            Article = AllarenUnitOfWork.Instance.GetRepository<IArticleRepository>().Get(Model.ArticleId);
            Currency = AllarenDictionaries.GetCurrency(Model.CurrencyId);
            Unit = AllarenDictionaries.GetUnit(Model.UnitId);
            PaymentForm = AllarenDictionaries.GetPaymentForm(Document.PaymentFormId);
            TraderQuantity = AllarenUnitOfWork.Instance.GetRepository<IArticleStateRepository>().GetTraderQuantity(Model.ArticleId, Document.WarehouseId);
            // A new position (no id) starts from 0. A saved one remembers its stored quantity for
            // the stock limit.
            m_previousQuantity = Model.Id == null ? 0 : Model.Quantity;
            UserFields = await UserFieldsVM.Create<DocumentPosition>(() => Model, new UserFieldsOptions()
            {
                CustomKind = Document.GetKind(),
                CanWrite = () => UserFieldsCanWrite
            });

            // Initialize runs after UserFields exists, since GroupUserFieldsCanRead reads it.
            // RefreshDocumentValues then fills the document-currency copies for the opened
            // position.
            SetChild(UserFields, true);
            Initialize();
            RefreshDocumentValues();
        }
        public void RefreshDocumentValues()
        {
            // The ratio is the position currency's Exchange divided by the document currency's.
            // With 4.30 against 1.00, a net price of 10.00 becomes 43.00 in the document currency,
            // rounded to two decimals.
            var currencyExchange = AllarenDictionaries.GetCurrency(Model.CurrencyId).Exchange
                / AllarenDictionaries.GetCurrency(Document.CurrencyId).Exchange;
            Model.NetPriceDocumentCurrency = Math.Round(Model.NetPrice * currencyExchange, 2);
            Model.GrossPriceDocumentCurrency = Math.Round(Model.GrossPrice * currencyExchange, 2);
            Model.NetValueDocumentCurrency = Math.Round(Model.NetValue * currencyExchange, 2);
            Model.GrossValueDocumentCurrency = Math.Round(Model.GrossValue * currencyExchange, 2);
        }
        public override string ToString()
        {
            return NetTranslationsHelper._TX("Pozycja dokumentu");
        }
        /// <summary>
        /// Any exception in the checks is replaced by one generic error, and base.Validate always
        /// runs in finally. Validate can also change the model: a price below the minimum is
        /// replaced through the NetPrice setter.
        /// </summary>
        public override async void Validate(FenraNix.UI.Components.DataStateBuilder stateBuilder)
        {
            try
            {
                if (AllarenAppContext.IsOnline && Article.ContainsProductionExcel)
                    return;

                // Whenever the app is online, every check below is skipped and only base
                // validation runs.
                if (AllarenAppContext.IsOnline)
                    return;

                var kind = Document.EKindId;

                // A zero net price is accepted only for drafts, internal issues and receptions,
                // external receptions and internal minus orders.
                if (NetPrice == 0.0M && !kind.In(
                    EDocumentKind.Draft,
                    EDocumentKind.InternalIssue,
                    EDocumentKind.InternalReception,
                    EDocumentKind.ExternalReception,
                    EDocumentKind.InternalOrderMinus))
                {
                    stateBuilder.AddError("NetPrice", NetTranslationsHelper._TX("Cena nie może być zerowa"));
                }
                // Zero and negative quantities are both rejected.
                if (Quantity <= 0.0M)
                {
                    stateBuilder.AddError("Quantity", NetTranslationsHelper._TX("Ilość nie może być zerowa"));
                }

                // Czy przekroczono dostępne ilości
                if (kind.In(EDocumentKind.ExternalIssue, EDocumentKind.InternalIssue, EDocumentKind.InterWarehouseShift) ||
                    (kind.In(EDocumentKind.Invoice, EDocumentKind.Receipt) && Article.EKind.RestrictStates() &&
                     !AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentySprzedazPonizejStanow)))
                {
                    // The limit applies to issue and shift kinds always. On invoices and receipts
                    // it applies only for stock-restricted articles, and only without the
                    // permission to sell below stock. A null TraderQuantity makes the limit null,
                    // and the comparison is then false, so no error is added.
                    var maximumQuantity = TraderQuantity + m_previousQuantity;
                    if (Quantity > maximumQuantity)
                        stateBuilder.AddError("Quantity", NetTranslationsHelper._TX("Ilość nie może przekraczać limitu {0} {1}").SafeTranslationFormat(maximumQuantity, UnitCode));
                }
                // Czy przekroczono maksymalny rabat
                if (AllarenSettingsManager.Current.MaximumDiscount < DiscountPercent)
                {
                    // The global discount cap is enforced unless the user has the
                    // unlimited-discount permission.
                    if (!AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyRabatBrakOgraniczen))
                    {
                        stateBuilder.AddError("DiscountPercent", NetTranslationsHelper._TX("Rabat nie może przekroczyć {0}%")
                            .SafeTranslationFormat(AllarenSettingsManager.Current.MaximumDiscount));
                    }
                }

                // Czy przekroczono limit kredytowy
                if (Document.BuyerClientId != null && Document.BuyerClientId != 0 &&
                    Document.EKindId != EDocumentKind.Draft &&
                    PaymentForm?.IsLikeCash == false)
                {
                    // This check runs only for a non-draft with a nonzero buyer and a payment form
                    // that is known and not cash-like; a null form fails the == false test. A null
                    // limit means no check.
                    var creditLimit = AllarenUnitOfWork.Instance.GetRepository<IDocumentRepository>()
                        .GetCreditLimit((int)Document.BuyerClientId, Model.Id);

                    if (creditLimit != null)
                    {
                        // The net value is converted with the position's CurrencyExchange before
                        // being compared with the limit.
                        var value = PriceHelper.GetValueInCurrency(NetValue, 1, Model.CurrencyExchange);
                        if (value > creditLimit)
                        {
                            stateBuilder.AddError("NetValue", NetTranslationsHelper._TX("Przekroczono limit kredytowy: {0}PLN").SafeTranslationFormat(creditLimit));
                        }
                    }
                }

                // Ceny poniżej minimalnych
                if (Document.EKindId != EDocumentKind.Draft && !AllarenAppContext.IsOnline)
                {
                    var docKind = AllarenDictionaries.GetDocumentKind(Document.KindId);
                    if (docKind != null)
                    {
                        var netPrice = Model.NetPrice;

                        try
                        {
                            // The helper may lower or raise netPrice through ref, or throw. A
                            // thrown message becomes an error on NetPrice.
                            TalteZa.Modules.Documents.Logic.DocumentPricesHelper.CheckBelowMinimumPrice(docKind, Article, Model.NetPrice, ref netPrice);
                        }
                        catch (Exception e)
                        {
                            stateBuilder.AddError("NetPrice", e.Message);
                        }

                        // A corrected price goes through the NetPrice setter, so discount, gross
                        // price and values follow. CallPropertyChanged with an empty name is the
                        // usual INotifyPropertyChanged signal that every property changed.
                        if (netPrice != Model.NetPrice)
                        {
                            NetPrice = netPrice;
                            CallPropertyChanged("");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The generic error is attached to an empty property name, that is, to the whole
                // card.
                stateBuilder.AddError("", NetTranslationsHelper._TX("Błąd podczas walidacji"));
            }
            finally
            {
                base.Validate(stateBuilder);
            }
        }

        public void SetDiscountPercent(decimal value)
        {
            if (SetValue(nameof(DiscountPercent), () => Model.DiscountPercent, v => Model.DiscountPercent = v, value))
            {
                if (Document.EKindId != EDocumentKind.Receipt)
                {
                    // On non-receipt documents the net price is derived from the discount and the
                    // net base price, and the gross price follows from VAT.
                    Model.NetPrice = Math.Round(PriceHelper.GetValyeByDiscount(Model.DiscountPercent, Model.NetBasePrice), CurrencyDecimalPlaces);
                    Model.GrossPrice = Math.Round(PriceHelper.GetGrossPrice(Model.NetPrice, Model.VatRatePercent), CurrencyDecimalPlaces);
                }
                else
                {
                    // Receipts go the other way: the gross price comes from the gross base price
                    // and the net price is backed out from VAT.
                    Model.GrossPrice = Math.Round(PriceHelper.GetValyeByDiscount(Model.DiscountPercent, Model.GrossBasePrice), CurrencyDecimalPlaces);
                    Model.NetPrice = Math.Round(PriceHelper.GetNetPrice(Model.GrossPrice, Model.VatRatePercent), CurrencyDecimalPlaces);
                }

                // Values use the freshly rounded prices from either branch.
                Model.NetValue = Math.Round(Model.Quantity * Model.NetPrice, CurrencyDecimalPlaces);
                Model.GrossValue = Math.Round(Model.Quantity * Model.GrossPrice, CurrencyDecimalPlaces);
                RefreshDocumentValues();
            }
        }
        public void Initialize()
        {
            // The permission to view prices is checked per document kind, while the permission to
            // edit prices is a single global one.
            var viewValues = AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyCenaOdczyt, Document.KindId);
            var editValue = AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyCenyFirmEdycja);

            // Dane podstawowe
            this.CanWrite = (Document.EKindId == EDocumentKind.Draft ||
                            AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyPozycjeEdycja, Document.KindId)) &&
                Document.CanWrite(Document);

            // Grupa: Pola użytkownika
            GroupUserFieldsCanRead = UserFields?.HasVisibleProperties ?? false;

            // Grupa: Podsumowanie
            GroupSummaryCanRead = AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyCenaOdczyt, Document.KindId);

            // Grupa: Dane podstawowe
            NameCanWrite = AllarenPermissionManager.HasPermission(UprawnienieTyp.DokumentyPozycjeNazwaEdycja, Document.KindId);
            // The net price, gross price and discount all share the per-kind permission to view
            // prices.
            NetPriceCanRead = viewValues;
            // Net price editing is closed on receipts, where SetDiscountPercent derives the net
            // price from the gross.
            NetPriceCanWrite = editValue && Document.EKindId != EDocumentKind.Receipt;
            GrossPriceCanRead = viewValues;
            // Gross price editing follows IsGrossIssued, the same condition that lets the
            // GrossPrice setter recompute anything.
            GrossPriceCanWrite = Document.IsGrossIssued;
            DiscountPercentCanRead = viewValues;
            DiscountPercentCanWrite = editValue;
            // A snapshot of CanWrite at initialization, read by the user-field editor through its
            // CanWrite lambda.
            UserFieldsCanWrite = CanWrite;
            ScenarioCanRead = false;
            RealizationDateCanRead = DocumentHelper.SupportsRealizationDateOnPositions(Document.EKindId);
            // The client realization date shows only online, and only for kinds that support it on
            // positions.
            ClientRealizationDateCanRead = AllarenAppContext.IsOnline && DocumentHelper.SupportsClientRealizationDateOnPositions(Document.EKindId);

            this.SupportsPrinting = true;
        }
        protected override async Task<bool> ShouldUpsertModel()
        {
            // The document is reloaded rather than taken from Document, so a close that happened
            // after the card opened is seen. A missing document throws.
            var doc = AllarenUnitOfWork.Instance.GetRepository<IDocumentRepository>().Get(Model.DocumentId);

            if (doc == null)
                throw new InvalidOperationException("Nie znaleziono dokumentu");

            // A closed document makes this return false, so the position is not upserted.
            return !doc.IsClosed;
        }


    }
}
