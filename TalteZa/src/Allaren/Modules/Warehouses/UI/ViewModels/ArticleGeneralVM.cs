/*
 * View model for the general tab of an article card. It maps the article's code, name, EAN, unit,
 * groups, stock state, VAT rates, prices, supplier data, descriptions and features onto UI
 * properties laid out in basic, user-field and other groups. Editable properties write to Model
 * through SetValue, and paired CanRead/CanWrite members steer which fields show and which can be
 * edited. InitializeAsync must run first: PreInitialize sets the write right and initial
 * visibility, then the user-fields child is created and attached, then PostInitialize loads the
 * stock state. Prices and the HTML description use helpers from the Prices partial.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Settings;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Warehouses.Data.Repositories;
using Allaren.Framework;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Warehouses.UI.ViewModels;

[UIViewEvents(OnViewCreating = "OnViewCreating")]
public partial class ArticleGeneralVM : LogicEntityGeneralElementVM<Article>, IInitializeAsync
{
    /// <summary>
    /// Cached dictionary unit. The UnitId setter clears it, so the next Unit read looks the unit up
    /// again.
    /// </summary>
    private IUnit _unit;

    /// <summary>
    /// Set once in PreInitialize. It is true only when the app is online, article editing is
    /// enabled in the settings and the article-edit permission is granted.
    /// </summary>
    public bool CanWrite { get; private set; }
    /// <summary>
    /// Read only once, when UserFields is created, so a value set after InitializeAsync does not
    /// reach the child.
    /// </summary>
    public IUserFieldAdditionalSettingProvider AdditionalUserFieldsProvider { get; private set; }

    #region Groups

    #region GroupBasic

    [UIGroup]
    public string GroupBasic => NetTranslationsHelper._TX("Dane podstawowe");

    #endregion

    #region GroupUserFields

    [UIGroup, DisplayName("Parametry")]
    public string GroupUserFields => NetTranslationsHelper._TX("Parametry");

    /// <summary>
    /// False until PreInitialize sets the delegate; after that it is true only when the user-fields
    /// child exists and has a visible property.
    /// </summary>
    public bool GroupUserFieldsCanRead => GroupUserFieldsCanReadCore?.Invoke() ?? false;
    public Func<bool> GroupUserFieldsCanReadCore { get; private set; }

    #endregion

    #region GroupOther

    [UIGroup]
    public string GroupOther => NetTranslationsHelper._TX("Pozostałe");

    #endregion

    #endregion

    #region Properties

    #region Helpers

    /// <summary>
    /// Unit label shown beside the VAT fields; VatDecimalPlaces shows VAT rates with no decimals,
    /// for example 23 %.
    /// </summary>
    public string Percent => "%";
    public int VatDecimalPlaces => 0;
    public IUnit Unit
    {
        get
        {
            // A UnitId of 0 means no unit, so Unit returns null. A null lookup is not cached, so
            // the lookup is tried again on every read.
            if (_unit is null)
            {
                if (Model.UnitId != 0)
                {
                    _unit = AllarenDictionaries.GetUnit(Model.UnitId);
                }
            }

            return _unit;
        }
    }

    /// <summary>
    /// Falls back to 0 decimals when no unit is resolved; a unit with Accuracy 3 shows quantities
    /// such as 1.250.
    /// </summary>
    public int UnitDecimalPlaces => Unit?.Accuracy ?? 0;
    public string UnitCode => Unit?.Code;

    #endregion

    #region GroupBasic

    [UIGroup("GroupBasic"), UILayout(0, ColumnSpan = 2)]
    [DisplayName("Kod")]
    public string Code
    {
        get => Model.Code;
        set => this.SetValue(
               nameof(Code)
               , () => Model.Code
               , v => Model.Code = v
               , value);
    }

    [UIGroup("GroupBasic"), UILayout(1, ColumnSpan = 2)]
    [UIString(UIStringType.Multiline, 3, 12), DisplayName("Nazwa")]
    public string NameVL
    {
        get => Model.Name;
        // Writes Model.Name directly rather than through SetValue. NameB2B edits the same name,
        // but PreInitialize shows only this property.
        set => Model.Name = value;
    }

    public bool NameVLCanRead { get; private set; }

    /// <summary>
    /// A second binding to Model.Name; PreInitialize hides it by setting NameB2BCanRead to false.
    /// </summary>
    [UIGroup("GroupBasic"), UILayout(1, ColumnSpan = 2)]
    public string NameB2B
    {
        get => Model.Name;
        set => Model.Name = value;
    }

    public bool NameB2BCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(2, 0)]
    [DisplayName("EAN")]
    public string Ean
    {
        get => Model.Ean;
        set => this.SetValue(
               nameof(Ean)
               , () => Model.Ean
               , v => Model.Ean = v
               , value);
    }
    public bool EanCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(2, 1)]
    [AllarenUIDictionary(AllarenDictionaryType.Unit)]
    [DisplayName("Jednostka")]
    public int? UnitId
    {
        get => Model.UnitId;
        set => this.SetValue(
               nameof(UnitId)
               , () => Model.UnitId
               , v => { Model.UnitId = v.GetValueOrDefault(); _unit = null; }
               , value);
    }
    public bool UnitIdCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(3, 0)]
    [AllarenUIDictionary(AllarenDictionaryType.ArticleGroupI)]
    [DisplayName("Grupa I")]
    public int? Group1
    {
        get => Model.Group1Id;
        set => this.SetValue(
               nameof(Group1)
               , () => Model.Group1Id
               , v => Model.Group1Id = v.GetValueOrDefault()
               , value);
    }
    public bool Group1CanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(3, 1)]
    [AllarenUIDictionary(AllarenDictionaryType.ArticleGroupII)]
    [DisplayName("Grupa II")]
    public int? Group2
    {
        get => Model.Group2Id;
        set => this.SetValue(
               nameof(Group2)
               , () => Model.Group2Id
               , v => Model.Group2Id = v.GetValueOrDefault()
               , value);
    }
    public bool Group2CanRead { get; private set; }


    [UIGroup("GroupBasic"), UILayout(4, 0)]
    [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
    [DisplayName("Zapotrzebowanie")]
    public decimal Request => State is null ? decimal.Zero : State.Request;
    public bool RequestCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(4, 1)]
    [UINumeric(UnitProperty = nameof(UnitCode), DecimalPlacesProperty = nameof(UnitDecimalPlaces))]
    [DisplayName("Oczekiwane")]
    public decimal Expected => State is null ? decimal.Zero : State.Expected;
    public bool ExpectedCanRead { get; private set; }


    [UIGroup("GroupBasic"), UILayout(5, 0)]
    [DisplayName("Domyślny Vat - Sprzedaż")]
    public bool UseDefaultVatSell
    {
        get => Model.UseDefaultSellVatRatePercent;
        set => this.SetValue(
               nameof(UseDefaultVatSell)
               , () => Model.UseDefaultSellVatRatePercent
               , v => Model.UseDefaultSellVatRatePercent = v
               , value);
    }

    /// <summary>
    /// The default-rate switch is offered only while Model.IsCreated() is false; the buy switch
    /// below follows the same rule.
    /// </summary>
    public bool UseDefaultVatSellCanRead => !Model.IsCreated();

    [UIGroup("GroupBasic"), UILayout(6, 0)]
    [UINumeric(UnitProperty = nameof(Percent), DecimalPlacesProperty = nameof(VatDecimalPlaces))]
    [DisplayName("Vat - Sprzedaż")]
    public decimal VatSell
    {
        get => Model.SellVatRatePercent;
        set => this.SetValue(
               nameof(VatSell)
               , () => Model.SellVatRatePercent
               , v => Model.SellVatRatePercent = v
               , value);
    }

    /// <summary>
    /// The sell rate can be edited only while Model.IsCreated() is false.
    /// </summary>
    public bool VatSellCanWrite => !Model.IsCreated();
    public bool VatSellCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(5, 1)]
    [DisplayName("Domyślny Vat - Zakup")]
    public bool UseDefaultVatBuy
    {
        get => Model.UseDefaultBuyRatePercent;
        set => this.SetValue(
               nameof(UseDefaultVatBuy)
               , () => Model.UseDefaultBuyRatePercent
               , v => Model.UseDefaultBuyRatePercent = v
               , value);
    }

    public bool UseDefaultVatBuyCanRead => !Model.IsCreated();

    [UIGroup("GroupBasic"), UILayout(6, 1)]
    [UINumeric(UnitProperty = nameof(Percent), DecimalPlacesProperty = nameof(VatDecimalPlaces))]
    [DisplayName("Vat - Zakup")]
    public decimal VatBuy
    {
        get => Model.BuyVatRatePercent;
        set => this.SetValue(
               nameof(VatBuy)
               , () => Model.BuyVatRatePercent
               , v => Model.BuyVatRatePercent = v
               , value);
    }
    public bool VatBuyCanWrite => !Model.IsCreated();
    public bool VatBuyCanRead { get; private set; }

    /// <summary>
    /// Shares row 7, column 0 with NetPrice; the price starts hidden because NetPriceCanRead is
    /// false.
    /// </summary>
    [UIGroup("GroupBasic"), UILayout(7, 0, ColumnSpan = 2)]
    [DisplayName("PKWiU")]
    public string PKWiU
    {
        get => Model.PKWiU;
        set => this.SetValue(
               nameof(PKWiU)
               , () => Model.PKWiU
               , v => Model.PKWiU = v
               , value);
    }
    public bool PKWiUCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(7, 0)]
    [UINumeric(DecimalPlacesProperty = nameof(PriceDecimalPlaces), UnitProperty = nameof(PriceCurrencyCode))]
    [DisplayName("Cena netto")]
    public decimal NetPrice
    {
        // Reads and writes Model.DefaultPrice through the Prices partial; the unit label is the
        // currency code of the default price.
        get => GetNetPrice();
        set => SetNetPrice(value);
    }
    public bool NetPriceCanRead { get; private set; }

    [UIGroup("GroupBasic"), UILayout(7, 1)]
    [UINumeric(DecimalPlacesProperty = nameof(PriceDecimalPlaces), UnitProperty = nameof(PriceCurrencyCode))]
    [DisplayName("Cena brutto")]
    public decimal GrossPrice
    {
        // Derived from the net price and the sell VAT rate and rounded to 2 places away from zero:
        // a net price of 100.00 at 23 % reads 123.00. Writing 123.00 stores a net price of 123 ×
        // 100 / 123 = 100.00.
        get => GetGrossPrice();
        set => SetGrossPrice(value);
    }
    public bool GrossPriceCanRead { get; private set; }

    #endregion

    #region GrupUserFields

    /// <summary>
    /// Null until InitializeAsync creates it.
    /// </summary>
    [UIGroup("GroupUserFields"), UILabel(Show = false), UILayout(8, ColumnSpan = 2)]
    [DisplayName("Pola użytkownika")]
    public UserFieldsVM UserFields { get; private set; }

    #endregion

    #region GroupOther

    [UIGroup("GroupOther"), UILayout(9, ColumnSpan = 2)]
    [UIString(UIStringType.Multiline, 5, 12), DisplayName("Opis")]
    public string Description
    {
        get => Model.Description;
        set => this.SetValue(
               nameof(Description)
               , () => Model.Description
               , v => Model.Description = v
               , value);
    }

    public bool DescriptionCanRead { get; private set; }

    /// <summary>
    /// Shares row 9 with Description and writes through the Description setter, so both edit
    /// Model.Description. PreInitialize starts it hidden.
    /// </summary>
    [UIGroup("GroupOther"), UILayout(9, ColumnSpan = 2)]
    [UIHtml]
    public string DescriptionHtml
    {
        get => GetDescriptionHtml();
        set => SetDescriptionHtml(value);
    }

    public bool DescriptionHtmlCanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(10, 0)]
    [DisplayName("Kod u dostawcy")]
    public string SupplierCode
    {
        get => Model.SupplierCode;
        set => this.SetValue(
               nameof(SupplierCode)
               , () => Model.SupplierCode
               , v => Model.SupplierCode = v
               , value);
    }

    public bool SupplierCodeCanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(10, 1)]
    [DisplayName("Nazwa u dostawcy")]
    public string SupplierName
    {
        get => Model.SupplierName;
        set => this.SetValue(
               nameof(SupplierName)
               , () => Model.SupplierName
               , v => Model.SupplierName = v
               , value);
    }

    public bool SupplierNameCanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(11, 0)]
    [DisplayName("")]
    public string Feature1 => Model.Feature1.Nazwa + ": " + Model.Feature1.Wartosc;
    /// <summary>
    /// PreInitialize does not set any Feature*CanRead flag, so all of them keep the default false.
    /// </summary>
    public bool Feature1CanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(11, 1)]
    [DisplayName("")]
    public string Feature2 => Model.Feature2.Nazwa + ": " + Model.Feature2.Wartosc;
    public bool Feature2CanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(12, 0)]
    [DisplayName("")]
    public string Feature3 => Model.Feature3.Nazwa + ": " + Model.Feature3.Wartosc;
    public bool Feature3CanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(12, 1)]
    [DisplayName("")]
    public string Feature4 => Model.Feature4.Nazwa + ": " + Model.Feature4.Wartosc;
    public bool Feature4CanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(13, 0)]
    [DisplayName("")]
    public string Feature5 => Model.Feature5.Nazwa + ": " + Model.Feature5.Wartosc;
    public bool Feature5CanRead { get; private set; }

    [UIGroup("GroupOther"), UILayout(13, 1)]
    [DisplayName("")]
    public string Feature6 => Model.Feature6.Nazwa + ": " + Model.Feature6.Wartosc;
    public bool Feature6CanRead { get; private set; }

    #endregion

    #endregion

    #region .ctor

    /// <summary>
    /// The error-level Obsolete attribute makes direct construction a compile error, leaving
    /// creation to the factory named in the message.
    /// </summary>
    [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
    public ArticleGeneralVM()
    { }

    public override async Task InitializeAsync()
    {
        // Must run before the child is created: the user-fields options rely on CanWrite, and
        // GroupUserFieldsCanReadCore already handles a UserFields that is still null.
        await PreInitialize();

        // CanWrite is passed as a lambda, so the child sees the current value at each check; the
        // provider is passed as its value at this moment.
        UserFields = await UserFieldsVM.Create(() => Model, new UserFieldsOptions
        {
            CanWrite = () => CanWrite
            , AdditionalProvider = AdditionalUserFieldsProvider
        });
        SetChild(UserFields, true);

        await PostInitialize().ConfigureAwait(false);
    }

    #endregion

    #region Initialize

    [DisplayName("Stan")]
    public ArticleState State { get; private set; }

    private Task PreInitialize()
    {
        #region CanWrite

        // Computed once; a change to connectivity, settings or permissions later on does not
        // update it.
        CanWrite = AllarenAppContext.IsOnline && AllarenSettingsManager.Current.EnableArticlesEdition &&
                   AllarenPermissionManager.HasPermission(UprawnienieTyp.TowaryEdycja);

        #endregion

        #region Workaround - UIView don't implement it

        // Deferred so that UserFields is read when the value is asked for; until UserFields exists
        // the result is false.
        GroupUserFieldsCanReadCore = () => UserFields?.HasVisibleProperties ?? false;

        #endregion

        #region Initial authorization

        Group1CanRead = true;
        Group2CanRead = true;
        // PKWiU is shown only online; both prices, the HTML description and NameB2B start hidden.
        PKWiUCanRead = AllarenAppContext.IsOnline;
        NetPriceCanRead = false;
        GrossPriceCanRead = false;
        DescriptionCanRead = true;
        DescriptionHtmlCanRead = false;
        EanCanRead = true;
        UnitIdCanRead = true;
        RequestCanRead = true;
        ExpectedCanRead = true;
        // Shown when the default sell rate is off, or whenever Model.IsCreated() is true. It is
        // computed once, so toggling UseDefaultVatSell later does not change it; VatBuyCanRead
        // works the same way.
        VatSellCanRead = !UseDefaultVatSell || Model.IsCreated();
        VatBuyCanRead = !UseDefaultVatBuy || Model.IsCreated();
        SupplierCodeCanRead = true;
        SupplierNameCanRead = true;
        NameB2BCanRead = false;
        NameVLCanRead = true;

        #endregion

        return Task.CompletedTask;
    }

    public async Task PostInitialize()
    {
        // Only an article for which Model.IsCreated() is true gets its state fetched; otherwise
        // State stays null and Request and Expected show 0.
        if (Model.IsCreated())
        {
            // The repository call runs on the thread pool; a null Id is passed as 0.
            var state = await Task.Run(() => AllarenUnitOfWork.Instance.GetRepository<IArticleStateRepository>()
                                             .GetByArticle(Model.Id.GetValueOrDefault()))
                                             .ConfigureAwait(false);
            // Because of ConfigureAwait(false) this assignment may run off the calling context,
            // and the auto-property raises no change event itself.
            State = state;
        }
        else
        {
            State = null;
        }
    }

    #endregion
}
