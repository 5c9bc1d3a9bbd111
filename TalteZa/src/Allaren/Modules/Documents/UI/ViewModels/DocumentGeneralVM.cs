/*
 * Backs the general tab of a document card. It binds header fields (number or series, three dates,
 * buyer and receiver, status, payment, price group, warehouses, realization kind) and read-only
 * totals to the Document model, and hosts the user-field editor. Visibility and labels come from a
 * field-state helper chosen by document kind. The write flags are computed once in Initialize,
 * which OnViewCreating calls, from the record lock, the document's own write rule, the user's
 * permissions and the parent DocumentVM. Changing the buyer or receiver reloads payment data
 * inside a progress window and holds CanWrite false meanwhile. GetTypeDescriptor hides either
 * Series or FullNumber.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Data;
using Allaren.Data.ComponentModel;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Data.Helpers;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Logic;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIViewEvents(OnViewCreating = nameof(OnViewCreating))]
    public class DocumentGeneralVM : LogicEntityGeneralElementVM<Document>, ICustomTypeDescriptorProvider
    {
        /// <summary>
        /// Cached list of document kinds that may realize this document. It is filled on the first
        /// read of RealizationDocumentDataSource, and nothing here resets it.
        /// </summary>
        private IList<IDictionaryItem> _realizationDocumentDataSource;
        private IList<IDictionaryItem> _statuses;

        /// <summary>
        /// Created on first use from the model's EKindId. From then on it answers every visibility,
        /// label and read-only question for this card.
        /// </summary>
        private FieldStatesHelper m_fieldsStateHelper;
        /// <summary>
        /// Lazily loaded from Model.CurrencyId on first access, and not reloaded here if that id
        /// changes later.
        /// </summary>
        private ICurrency _currency;
        /// <summary>
        /// Lazily loaded from Model.KindId on first access. Kind.Client2BaseOnClient1 and
        /// Kind.RealizationBy are read from this cached object.
        /// </summary>
        private IDocumentKind _kind;

        // Lookupy
        //--------------------------------------------------

        private IItemLookup _documentSeriesLookup;

        // Lookupy

        private AllarenListLookup _buyerClientLookup;
        /// <summary>
        /// SetBuyerClientCore nulls this cache when the receiver depends on the buyer. The next
        /// read of ReceiverClientLookup then rebuilds it with the current buyer id.
        /// </summary>
        private AllarenListLookup _receiverClientLookup;
        private IItemLookup _statusesLookup;
        private IItemLookup _priceGroupsLookup;

        // Właściwości
        //--------------------------------------------------

        public bool CanWrite => CanWriteFunc?.Invoke() ?? false;
        /// <summary>
        /// Stays null until Initialize assigns it, so CanWrite reads false before Initialize runs.
        /// </summary>
        private Func<bool> CanWriteFunc { get; set; }
        /// <summary>
        /// Set to true while a buyer or receiver change reloads payment data. The function assigned
        /// in Initialize checks it, so CanWrite reads false for that time.
        /// </summary>
        private bool SuppressCanWrite { get; set; }

        /// <summary>
        /// Every value on this tab is shown with two decimals, whatever the currency.
        /// </summary>
        public int CurrencyDecimalPlaces => 2;

        [DisplayName("Waluta")]
        public ICurrency Currency => _currency ?? (_currency = AllarenDictionaries.GetCurrency(Model.CurrencyId));

        public string CurrencyCode => Currency.Code;

        [DisplayName("Rodzaj")]
        public IDocumentKind Kind => _kind ?? (_kind = AllarenDictionaries.GetDocumentKind(Model.KindId));

        /// <summary>
        /// The helper is chosen by document kind. IsVisible, IsReadonly and the label properties
        /// such as Date1Name all delegate to it.
        /// </summary>
        public FieldStatesHelper FieldsStateHelper => m_fieldsStateHelper ?? (m_fieldsStateHelper = DocumentFieldStatesHelper.GetHelperForKind(this, Model.EKindId));


        #region Grupy

        [UIGroup]
        [UILayout(66)]
        public string GroupBasic => NetTranslationsHelper._TX("Dane podstawowe");

        [UIGroup]
        [UILayout(69)]
        [DisplayName("Parametry")]
        public string GroupUserFields => NetTranslationsHelper._TX("Parametry");

        /// <summary>
        /// False until InitializeAsync has created Userfields. After that, the group shows only
        /// when the user-field editor has at least one visible property.
        /// </summary>
        public bool GroupUserFieldsCanRead => Userfields?.HasVisibleProperties ?? false;


        [UIGroup]
        [UILayout(74)]
        public string GroupValues => NetTranslationsHelper._TX("Wartości");

        /// <summary>
        /// The values group appears when any one of the three totals is visible. It is never
        /// writable, since the totals come from the model.
        /// </summary>
        public bool GroupValuesCanRead => NetValueCanRead || GrossValueCanRead || VatValueCanRead;
        public bool GroupValuesCanWrite => false;

        [UIGroup]
        [UILayout(79)]
        public string GroupOther => NetTranslationsHelper._TX("Pozostałe");

        #endregion


        #region Właściwości formularza

        [UIGroup(nameof(GroupBasic))]
        [UILayout(93, Row = 0, Column = 0)]
        [DisplayName("Numer")]
        public string FullNumber => Model.FullNumber;

        /// <summary>
        /// The number shows for a saved document (Id &gt; 0) or one that already carries a number.
        /// A new, unsaved document with an empty FullNumber hides it.
        /// </summary>
        public bool FullNumberCanRead => IsVisible(nameof(FullNumber)) && (Model.Id > 0 || !string.IsNullOrEmpty(Model.FullNumber));


        [UIGroup(nameof(GroupBasic))]
        [UILayout(100, Row = 0, Column = 0)]
        [DisplayName("Seria")]
        [AllarenUILookup(nameof(DocumentSeriesLookup))]
        public string Series
        {
            // Spaces are trimmed for display only; the setter stores the value as given.
            get => Model.Series?.Trim();
            set => Model.Series = value;
        }
        public IItemLookup DocumentSeriesLookup => _documentSeriesLookup ?? (_documentSeriesLookup = AllarenUILookup.Create(AllarenDictionaryType.DocumentSeries, filter: PredefinedFilters.DocumentSeries.Active));
        /// <summary>
        /// Series is offered only before the document is created. It shares the field-state
        /// visibility of FullNumber, so both are shown or hidden by the same setting.
        /// </summary>
        public bool SeriesCanRead => IsVisible(nameof(FullNumber)) && !Model.IsCreated();


        /// <summary>
        /// Only two states are reported: Closed when the model is closed, otherwise Buffer.
        /// </summary>
        [UIGroup(nameof(GroupBasic))]
        [UILayout(112, Row = 0, Column = 1)]
        [DisplayName("Stan realizacji")]
        [UILink(Link = nameof(DocumentController.CloseDocument))]
        [UIStyle(ColorProperty = nameof(RealizationStateColor))]
        public DocumentRealizationState RealizationState => Model.IsClosed ? DocumentRealizationState.Closed : DocumentRealizationState.Buffer;

        /// <summary>
        /// Green marks a closed document; any other state uses the default color.
        /// </summary>
        public UIColor RealizationStateColor => RealizationState == DocumentRealizationState.Closed ? UIColors.Green : UIColors.Default;



        /// <summary>
        /// Like the other editable fields here, the setter goes through SetValue with getter and
        /// setter lambdas on the model.
        /// </summary>
        [UIGroup(nameof(GroupBasic))]
        [UILayout(1, 0)]
        [UILabel(TextProperty = nameof(Date1Name))]
        [UIDateTime(UIDateTimeType.Date)]
        public DateTime Date1 { get => Model.Date1; set => SetValue(nameof(Date1), () => Model.Date1, v => Model.Date1 = v, value); }
        public bool Date1CanRead => IsVisible(nameof(Date1));
        /// <summary>
        /// Assigned once in Initialize and not recomputed when CanWrite later changes.
        /// </summary>
        public bool Date1CanWrite { get; set; }
        public string Date1Name => FieldsStateHelper.DisplayName(nameof(Date1));


        [UIGroup(nameof(GroupBasic))]
        [UILayout(1, 1)]
        [UILabel(TextProperty = nameof(Date2Name))]
        [UIDateTime(UIDateTimeType.Date)]
        public DateTime Date2 { get => Model.Date2; set => SetValue(nameof(Date2), () => Model.Date2, v => Model.Date2 = v, value); }
        public bool Date2CanRead => IsVisible(nameof(Date2));
        public bool Date2CanWrite { get; set; }
        public string Date2Name => FieldsStateHelper.DisplayName(nameof(Date2));


        [UIGroup(nameof(GroupBasic))]
        [UILayout(146, Row = 2, Column = 0)]
        [UILabel(TextProperty = nameof(Date3Name))]
        [UIDateTime(UIDateTimeType.Date)]
        public DateTime? Date3 => Model.Date3;

        /// <summary>
        /// Date3 shows only when all four hold: the online flag captured in Initialize, field
        /// visibility, a saved document, and a value other than DateTime.MinValue. A null Date3
        /// passes the last check, because a lifted != against MinValue is true.
        /// </summary>
        public bool Date3CanRead => Date3CanReadCore && IsVisible(nameof(Date3)) && (Model.Id > 0) && Model.Date3 != DateTime.MinValue;
        private bool Date3CanReadCore { get; set; }
        public bool Date3CanWrite => false;
        public string Date3Name => FieldsStateHelper.DisplayName(nameof(Date3));


        [UIGroup(nameof(GroupBasic))]
        [UILayout(3, 0, ColumnSpan = 2)]
        [UILabel(TextProperty = nameof(BuyerClientName))]
        [UILink(LinkProperty = nameof(BuyerClientLink))]
        [AllarenUILookup(nameof(BuyerClientLookup))]
        [DisplayName("Nabywca")]
        public int? BuyerClient
        {
            get => Model.BuyerClientId;
            set
            {
                // The reload starts only when SetValue returns true and the new id is not null.
                // Clearing the buyer therefore does not touch payment data.
                if (SetValue(nameof(BuyerClient), () => Model.BuyerClientId, v => Model.BuyerClientId = v, value) && Model.BuyerClientId.HasValue)
                {
                    // The flag is raised before the progress window starts, so CanWrite drops to
                    // false at once.
                    SuppressCanWrite = true; // Bez odświeżania CanWrite
                    // The setter does not wait for the task. The ContinueWith runs whether the
                    // task succeeds or faults, so the flag is always cleared afterwards, on the
                    // scheduler current at the time of the call.
                    AllarenUIManager.ShowProgressWindowAsync(this, "", () => SetBuyerClient(Model.BuyerClientId.Value)).ContinueWith(t => SuppressCanWrite = false, TaskScheduler.Current);
                }
            }
        }
        /// <summary>
        /// Built once. It opens the client list in buyer mode through the async factory.
        /// </summary>
        public IItemLookup BuyerClientLookup => _buyerClientLookup ?? (_buyerClientLookup = AllarenUILookup.Create<ClientsVM>(
            () => AllarenAsyncClassFactory.Create<ClientsVM>(x => x.SetInitializationParameters(API.DTO.CRM.KlientZapytanieKontekstTryb.DokumentNabywca))));
        public bool BuyerClientCanRead => IsVisible(nameof(BuyerClient));
        public bool BuyerClientCanWrite { get; set; }
        public object BuyerClientLink => EntityTypeAndId.Create<TalteZa.Entities.Client>(Model.BuyerClientId);
        public string BuyerClientName => FieldsStateHelper.DisplayName(nameof(BuyerClient));


        [UIGroup(nameof(GroupBasic))]
        [UILayout(4, 0, ColumnSpan = 2)]
        [UILink(LinkProperty = nameof(ReceiverClientLink))]
        [UILabel(TextProperty = nameof(ReceiverClientName))]
        [AllarenUILookup(nameof(ReceiverClientLookup))]
        [DisplayName("Odbiorca")]
        public int? ReceiverClient
        {
            get => Model.ReceiverClientId;
            set
            {
                if (SetValue(nameof(ReceiverClient), () => Model.ReceiverClientId, v => Model.ReceiverClientId = v, value) && Model.ReceiverClientId.HasValue)
                {
                    SuppressCanWrite = true; // Bez odświeżania CanWrite
                    AllarenUIManager.ShowProgressWindowAsync(this, "", () => SetReceiverClient(Model.ReceiverClientId.Value)).ContinueWith(t => SuppressCanWrite = false, TaskScheduler.Current);
                }
            }
        }
        /// <summary>
        /// When the kind sets Client2BaseOnClient1, the client list gets the current buyer id as
        /// context; otherwise it gets default (null). The buyer id is read when the cached lookup
        /// is built, which is why a buyer change drops the cache.
        /// </summary>
        public IItemLookup ReceiverClientLookup => _receiverClientLookup ?? (_receiverClientLookup = AllarenUILookup.Create<ClientsVM>(
            () => AllarenAsyncClassFactory.Create<ClientsVM>(x => x.SetInitializationParameters(API.DTO.CRM.KlientZapytanieKontekstTryb.DokumentOdbiorca, Kind.Client2BaseOnClient1 ? BuyerClient : default))));
        public bool ReceiverClientCanRead => IsVisible(nameof(ReceiverClient));
        public bool ReceiverClientCanWrite { get; set; }
        public object ReceiverClientLink => EntityTypeAndId.Create<TalteZa.Entities.Client>(Model.ReceiverClientId);
        public string ReceiverClientName => FieldsStateHelper.DisplayName(nameof(ReceiverClient));


        [UIGroup(nameof(GroupBasic))]
        [UILayout(5, 0)]
        [AllarenUILookup(nameof(StatusesLookup))]
        [UILink(LinkProperty = nameof(StatusLink))]
        [DisplayName("Status")]
        public int? StatusId
        {
            get => Model.StatusId;
            set => SetValue("Status", () => Model.StatusId, v => Model.StatusId = v, value);
        }
        public IItemLookup StatusesLookup => _statusesLookup ?? (_statusesLookup = AllarenUILookup.Create(AllarenDictionaryType.Status, filter: PredefinedFilters.Statuses.ForDocuments));
        public bool StatusIdCanRead => IsVisible(nameof(StatusId));
        public bool StatusIdCanWrite { get; set; }
        public bool StatusCanWrite { get; set; }
        [UIBrowsable(false)]
        public object StatusLink => new ObjectStatus() { ObjectDataType = Model.GetDataType(), ObjectId = Model.Id.GetValueOrDefault() };


        [UIGroup(nameof(GroupBasic))]
        [UILayout(5, 1)]
        [UIDateTime(UIDateTimeType.Date)]
        [DisplayName("Termin płatności")]
        public DateTime PaymentDate { get => Model.PaymentDate; set => SetValue(nameof(PaymentDate), () => Model.PaymentDate, v => Model.PaymentDate = v, value); }
        public bool PaymentDateCanRead { get; private set; }
        public bool PaymentDateCanWrite { get; set; }


        [UIGroup(nameof(GroupBasic))]
        [UILayout(6, 0)]
        [AllarenUILookup(nameof(PriceGroupsLookup))]
        [DisplayName("Grupa cenowa")]
        public int? PriceGroupId { get => Model.PriceGroupId; set => SetValue(nameof(PriceGroupId), () => Model.PriceGroupId, v => Model.PriceGroupId = v.GetValueOrDefault(), value); }
        public IItemLookup PriceGroupsLookup => _priceGroupsLookup ?? (_priceGroupsLookup = AllarenUILookup.Create(AllarenDictionaryType.PriceGroup, filter: PredefinedFilters.PriceGroups.ForDocuments));
        public bool PriceGroupIdCanRead { get; private set; }
        public bool PriceGroupIdCanWrite => false;


        [UIGroup(nameof(GroupBasic))]
        [UILayout(6, 1)]
        [AllarenUIDictionary(AllarenDictionaryType.PaymentForm)]
        [DisplayName("Forma płatności")]
        public int? PaymentFormId
        {
            get => Model.PaymentFormId;
            set
            {
                // A null payment form is stored as 0. The follow-up below runs only when SetValue
                // returns true.
                if (SetValue(nameof(PaymentFormId), () => Model.PaymentFormId, v => Model.PaymentFormId = v.GetValueOrDefault(), value))
                {
                    // A missing payment form counts as not cash-like. Assigning a cash-like form
                    // sets the payment date to the current date and time through the PaymentDate
                    // setter, so that change goes through SetValue as well.
                    if (AllarenDictionaries.GetPaymentForm(Model.PaymentFormId)?.IsLikeCash ?? false)
                    {
                        PaymentDate = DateTime.Now;
                    }
                }
            }
        }
        public bool PaymentFormIdCanRead => IsVisible(nameof(PaymentFormId));
        public bool PaymentFormIdCanWrite { get; set; }


        [UIGroup(nameof(GroupBasic))]
        [UILayout(274, Row = 7, ColumnSpan = 2)]
        [UIDictionary(nameof(RealizationDocumentDataSource), ValueMember = nameof(IDictionaryItem.Id), DisplayMember = nameof(IDictionaryItem.Name))]
        [DisplayName("Realizacja przez")]
        public int? RealizationDocumentKindId
        {
            get => Model.RealizationDocumentKindId;
            set => SetValue(nameof(RealizationDocumentKindId), () => Model.RealizationDocumentKindId, v => Model.RealizationDocumentKindId = v, value);
        }
        /// <summary>
        /// The field is shown only for kinds marked realizable, and Kind?. lets a missing kind hide
        /// it.
        /// </summary>
        public bool RealizationDocumentKindIdCanRead => IsVisible(nameof(RealizationDocumentKindId)) && (Kind?.IsRealizable ?? false);
        public bool RealizationDocumentKindIdCanWrite { get; private set; }
        public IList<IDictionaryItem> RealizationDocumentDataSource
        {
            get
            {
                if (_realizationDocumentDataSource == null)
                {
                    // The allowed ids go into a hash set, then every document kind is filtered by
                    // it, keeping dictionary order. For example, if RealizationBy holds ids 3 and
                    // 7, the list holds exactly those two kinds.
                    var realizationBy = Kind.RealizationBy.ToHashSet();
                    _realizationDocumentDataSource = AllarenDictionaries.GetDocumentKinds().Where(x => realizationBy.Contains(x.Id)).Cast<IDictionaryItem>().ToList();
                }
                return _realizationDocumentDataSource;
            }
        }


        [UIGroup(nameof(GroupBasic))]
        [UILayout(300, Row = 8, ColumnSpan = 2)]
        [DisplayName("Zlecenie")]
        [AllarenUIListLookup(AllarenListType.Orders)]
        [UILink(LinkProperty = nameof(OrderLink))]
        public int? OrderId => Model.OrderId;
        /// <summary>
        /// No link when the document has no order; otherwise a record reference of the order type
        /// with that id.
        /// </summary>
        public IRecordInfo OrderLink => OrderId == null ? (IRecordInfo)null : new RecordInfo(API.DTO.TypDanychRekordu.Zlecenie, OrderId.Value);


        [UIGroup(nameof(GroupBasic))]
        [UILayout(309, Row = 9, Column = 0)]
        [DisplayName("Handlowiec")]
        [AllarenUIDictionary(AllarenDictionaryType.Employee)]
        public int? TraderId => Model.TraderId;
        public bool TraderIdCanRead { get; private set; }


        [UIGroup(nameof(GroupBasic))]
        [UILayout(316, Row = 9, Column = 1)]
        [DisplayName("Wystawiający")]
        [AllarenUIDictionary(AllarenDictionaryType.Employee)]
        public int? EmployeeId => Model.TraderId;
        public bool EmployeeIdCanRead { get; private set; }

        #endregion
        #region Grupa parametry (userfields)

        [UIGroup(nameof(GroupUserFields))]
        [UILayout(10, 0, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM Userfields { get; private set; }
        /// <summary>
        /// UserFieldsCanWriteFunc is null until Initialize sets it to follow CanWrite, so the user
        /// fields read as read-only before then.
        /// </summary>
        public bool UserFieldsCanWrite => UserFieldsCanWriteFunc?.Invoke() ?? false;
        private Func<bool> UserFieldsCanWriteFunc { get; set; }

        #endregion
        #region Grupa pozostałe

        [UIGroup(nameof(GroupOther))]
        [UILayout(11, ColumnSpan = 2)]
        [DisplayName("Opis"), UIString(UIStringType.Multiline, 1, 12)]
        public string Description { get => Model.Description; set => SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value); }
        public bool DescriptionCanRead => IsVisible(nameof(Description));


        [UIGroup(nameof(GroupOther))]
        [UILayout(12, ColumnSpan = 2)]
        [UILabel(TextProperty = nameof(WarehouseName))]
        [UIDictionary(nameof(Warehouses), AllowNull = true, ValueMember = nameof(IDictionaryItem.Id), DisplayMember = nameof(IDictionaryItem.Name))]
        [DisplayName("Magazyn")]
        public int WarehouseId { get => Model.WarehouseId; set => SetValue(nameof(WarehouseId), () => Model.WarehouseId, v => Model.WarehouseId = v, value); }
        public bool WarehouseIdCanRead => IsVisible(nameof(WarehouseId));
        /// <summary>
        /// Warehouse choice is open only while the card is writable and the document has not been
        /// created yet.
        /// </summary>
        public bool WarehouseIdCanWrite => CanWrite && !Model.IsCreated();
        public string WarehouseName => FieldsStateHelper.DisplayName(nameof(WarehouseId));
        /// <summary>
        /// Filled in Initialize with the source warehouses allowed for the document kind.
        /// Warehouses2 gets the destination ones.
        /// </summary>
        [DisplayName("Magazyny")]
        public IList<Warehouse> Warehouses { get; private set; }


        [UIGroup(nameof(GroupOther))]
        [UILayout(13, ColumnSpan = 2)]
        [UILabel(TextProperty = nameof(Warehouse2Name))]
        [UIDictionary(nameof(Warehouses2), AllowNull = true, ValueMember = nameof(IDictionaryItem.Id), DisplayMember = nameof(IDictionaryItem.Name))]
        public int? Warehouse2Id { get => Model.Warehouse2Id; set => SetValue(nameof(Warehouse2Id), () => Model.Warehouse2Id, v => Model.Warehouse2Id = v, value); }
        public bool Warehouse2IdCanRead => IsVisible(nameof(Warehouse2Id));
        public bool Warehouse2IdCanWrite => CanWrite && !Model.IsCreated();
        public string Warehouse2Name => FieldsStateHelper.DisplayName(nameof(Warehouse2Id));
        public IList<Warehouse> Warehouses2 { get; private set; }


        [UIGroup(nameof(GroupOther))]
        [UILayout(14, ColumnSpan = 2)]
        [DisplayName("Oddział")]
        [AllarenUIDictionary(AllarenDictionaryType.Branch)]
        public int? BranchId => Model.BranchId;
        public bool BranchIdCanRead => IsVisible(nameof(BranchId));

        #endregion
        #region Grupa wartosci

        [UIGroup(nameof(GroupValues))]
        [UILayout(0, 0)]
        [DisplayName("Wartość netto")]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal NetValue => Model.NetValue;
        public bool NetValueCanRead => IsVisible(nameof(NetValue));


        [UIGroup(nameof(GroupValues))]
        [UILayout(0, 1)]
        [DisplayName("VAT")]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal VatValue => Model.VatValue;
        public bool VatValueCanRead => IsVisible(nameof(VatValue));


        [UIGroup(nameof(GroupValues))]
        [UILayout(1, 0)]
        [DisplayName("Wartość brutto")]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossValue => Model.GrossValue;
        public bool GrossValueCanRead => IsVisible(nameof(GrossValue));

        #endregion


        /// <summary>
        /// Marking the constructor Obsolete with error true makes any direct call a compile error.
        /// Instances have to come from the async factory, which then runs InitializeAsync.
        /// </summary>
        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public DocumentGeneralVM()
        {
        }

        #region •  Base members  •


        #region Nałożenia

        /// <summary>
        /// Userfields is created after the base initialization. Its CanWrite option is a lambda
        /// that reads UserFieldsCanWrite on each call, so it picks up the function that Initialize
        /// assigns later.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            Userfields = await UserFieldsVM.Create<Document>(() => Model, new UserFieldsOptions() { CanWrite = () => UserFieldsCanWrite });
            // Registers the user-field editor as a child of this view model.
            this.SetChild(Userfields, true);
        }
        /// <summary>
        /// The permission flags are computed here, at view creation, not in InitializeAsync.
        /// Initialize calls GetParent&lt;DocumentVM&gt;(), so the parent has to be attached by this
        /// point.
        /// </summary>
        public override async Task OnViewCreating()
        {
            await base.OnViewCreating();

            Initialize();
        }

        #region •  Events  •

        /// <summary>
        /// Runs inside the progress window. It assigns the id the model already holds, reloads
        /// payment data for that client as buyer (true), drops the receiver lookup cache where
        /// needed, and then raises a property change notification.
        /// </summary>
        private async Task SetBuyerClient(int clientId)
        {
            BuyerClient = clientId;

            DocumentHelper.UpdateDocumentPaymentInfo(Model, clientId, true);

            SetBuyerClientCore();

            CallPropertyChanged();
        }
        /// <summary>
        /// Same as SetBuyerClient, but with false for the receiver role and without touching any
        /// lookup cache.
        /// </summary>
        private async Task SetReceiverClient(int clientId)
        {
            ReceiverClient = clientId;

            DocumentHelper.UpdateDocumentPaymentInfo(Model, clientId, false);

            CallPropertyChanged();
        }

        #endregion
        #region •  Private helper members  •

        private bool IsVisible(string property) => FieldsStateHelper.IsVisible(property);
        /// <summary>
        /// A field counts as read-only whenever the card cannot be written, whatever the
        /// field-state helper says. Every flag that Initialize builds on this is therefore false if
        /// CanWrite is false at that moment.
        /// </summary>
        private bool IsReadonly(string property) => !CanWrite || FieldsStateHelper.IsReadonly(property);
        private bool IsObligatory(string property) => FieldsStateHelper.IsObligatory(property);

        #endregion


        #endregion
        #region Implementation of ICustomTypeDescriptorProvider

        /// <summary>
        /// Builds the descriptor from the runtime type and removes one property. A created document
        /// loses Series, since its number already exists. Any other document loses FullNumber. If
        /// the named property is absent, nothing is removed.
        /// </summary>
        public ITypeDescriptor GetTypeDescriptor()
        {
            var builder = new TypeDescriptorBuilder(GetType());

            // Usuwanie składni dokumentu
            IPropertyDescriptor property = null;
            if (Model.IsCreated())
                property = builder.Properties.FirstOrDefault(x => x.Name == nameof(Series));
            else
                property = builder.Properties.FirstOrDefault(x => x.Name == nameof(FullNumber));
            if (property != null)
                builder.Properties.Remove(property);

            return builder.Create();
        }

        #endregion


        #region Funkcje

        /// <summary>
        /// The receiver lookup embeds the buyer id only when the kind ties the receiver to the
        /// buyer, so only then does the cache need dropping.
        /// </summary>
        private void SetBuyerClientCore()
        {
            // Obsługa klient2=klient1
            if (Kind.Client2BaseOnClient1)
            {
                _receiverClientLookup = null;
            }
        }

        #endregion


        #endregion
        #region •  Options  •


        /// <summary>
        /// Every flag set here is a snapshot taken when the view is created. CanWrite, by contrast,
        /// stays live through CanWriteFunc.
        /// </summary>
        public void Initialize()
        {
            // Whether Date3 may show depends on the online state captured now.
            Date3CanReadCore = AllarenAppContext.IsOnline;


            // Evaluated on every CanWrite read, so a record lock or a running client reload is
            // picked up at once.
            CanWriteFunc = () => !IsRecordBlocked && Document.CanWrite(Model) && !SuppressCanWrite;


            // Date editing needs three things: the field not read-only, the general permission to
            // edit document dates, and the Date1/Date2 edit permission for this document kind.
            // Date2 below uses the same rule.
            Date1CanWrite = !IsReadonly(nameof(Date1)) && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentyHandloweMagazynoweDatyEdycja)
                && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentyData1Data2Edycja, Model.KindId);
            Date2CanWrite = !IsReadonly(nameof(Date2)) && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentyHandloweMagazynoweDatyEdycja)
                && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentyData1Data2Edycja, Model.KindId);


            // Both client fields need the per-kind permission to edit clients, on top of not being
            // read-only.
            BuyerClientCanWrite = !IsReadonly(nameof(BuyerClient)) && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentyKlient1Klient2Edycja, Model.KindId);
            ReceiverClientCanWrite = !IsReadonly(nameof(ReceiverClient)) && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentyKlient1Klient2Edycja, Model.KindId);


            // The status is writable only offline, and only when the parent DocumentVM's
            // CanWriteCore allows it.
            StatusIdCanWrite = !IsReadonly(nameof(StatusId)) && GetParent<DocumentVM>().CanWriteCore() && !AllarenAppContext.IsOnline;
            StatusCanWrite = true;
            // The payment date and payment form each need their own per-kind permission.
            PaymentDateCanWrite = !IsReadonly(nameof(PaymentDate)) && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentySprzedazoweTerminPlatnoscEdycja, Model.KindId);
            PaymentFormIdCanWrite = !IsReadonly(nameof(PaymentFormId)) && AllarenPermissionManager.HasPermission(API.DTO.Pracownicy.Uprawnienia.UprawnienieTyp.DokumentySprzedazoweFormaPlatnosciEdycja, Model.KindId);
            // Set to true unconditionally here.
            RealizationDocumentKindIdCanWrite = true;


            UserFieldsCanWriteFunc = () => CanWrite;


            // Both warehouse lists are materialized once per view, using the document kind.
            Warehouses = DocumentHelper.GetSourceWarehouses(Model.EKindId).ToList();
            Warehouses2 = DocumentHelper.GetDestinationWarehouses(Model.EKindId).ToList();


            // Visibility of the payment date and price group is fixed at this point, unlike fields
            // such as Date1 that ask IsVisible on every read.
            PaymentDateCanRead = IsVisible(nameof(PaymentDate));
            PriceGroupIdCanRead = IsVisible(nameof(PriceGroupId));
            TraderIdCanRead = true;
            EmployeeIdCanRead = true;
        }
        

        #endregion
    }
}
