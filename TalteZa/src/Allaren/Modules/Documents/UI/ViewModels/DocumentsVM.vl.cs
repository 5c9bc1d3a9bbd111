/*
 * Provides the document list screen: DocumentsVM loads rows from the document repository through a
 * ReportSource, and its nested FilterVM holds the filter model that is passed with every
 * repository query. The calls must come in order. SetInitializationParameters stores the kinds and
 * the three id providers. InitializeAsync then reads those kinds to decide whether filters are
 * allowed and whether sales rows are used. OnViewCreating then builds the filter and the items
 * once. The id providers are invoked again at each filter creation and each query, so they supply
 * their current value every time, not one fixed at setup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using Allaren;
using Allaren.Data;
using Allaren.Collections;
using Allaren.Collections.ObjectModel;
using Allaren.Framework;
using Vendo.Reports;
using Vendo.Core;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.UI.Commands;
using Newtonsoft.Json;
using FenraNix.UI;
using FenraNix.UI.Components;
using Allaren.UI.Lookups;
using FenraNix.UI.Annotations;
using Vendo.Forms.Reports;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Documents.Data.Repositories;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    [UIController(typeof(DocumentsController))]
    public sealed class DocumentsVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters, IListWithAsyncFilterCreating
    {
        /// <summary>
        /// Set only after filters and items are built, so a failure in either leaves it false and
        /// the next OnViewCreating retries both.
        /// </summary>
        private bool _initializedOnViewCreating;
        public event AsyncEventHandler<EventArgs> FilterCreated;

        internal EDocumentKind[] Kinds { get; private set; }
        internal Func<Int32?> BuyerClientProvider { get; private set; }
        internal Func<Int32?> OrderIdProvider { get; private set; }
        internal Func<Int32?> EventIdProvider { get; private set; }

        /// <summary>
        /// CanUseFilters is taken from VendoAppContext.IsOnline in Initialize, so an offline list
        /// reports no filter support.
        /// </summary>
        public override Boolean SupportFilter => CanUseFilters;
        private Boolean CanUseFilters { get; set; }
        private Boolean IsSalesDocumentsList { get; set; }

        public Object Context { get; private set; }
        public Boolean ParametersInitializationDone { get; private set; }


        /// <summary>
        /// Because the Obsolete error flag is true, any direct call to this constructor fails to
        /// compile, which leaves creation to VendoAsyncClassFactory.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public DocumentsVM()
            : base(true)
        {
            // Once the document view task completes, the list is refreshed so that changes made
            // there appear. FocusedItemKey is read when the action runs, not when it is assigned.
            EnterAction = async () =>
            {
                await VendoEntityUIManager.ShowAsync<Document>(FocusedItemKey);
                TryRefresh(true);
            };
        }


        #region ListVM

        public override async Task OnViewCreating()
        {
            if (_initializedOnViewCreating)
                return;

            // Filters come first, so Filter is already set when the item source created next runs
            // its queries.
            await this.ReInitializeFilters();
            await this.ReinitializeItems();
            _initializedOnViewCreating = true;
            await base.OnViewCreating();
        }
        public override async Task ReInitializeFilters()
        {
            // Offline, Filter is left unchanged and FilterCreated is not raised.
            if (CanUseFilters)
            {
                // The providers are invoked here, so the filter's ids are a snapshot taken now,
                // unlike GetListItems, which invokes them on every query.
                Filter = await VendoAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters(this, Kinds, BuyerClientProvider?.Invoke(), OrderIdProvider?.Invoke(), EventIdProvider?.Invoke()));
                // Copied to a local so that the null check and the call use the same delegate even
                // if a handler unsubscribes in between.
                var filterCreated = FilterCreated;
                if (filterCreated != null)
                    await filterCreated(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Initialize

        public Task SetInitializationParameters<TContext>(TContext context, EDocumentKind[] kinds = null, Func<Int32?> buyerClientProvider = null, Func<Int32?> orderIdProvider = null, Func<Int32?> eventIdProvider = null)
          where TContext : class
        {
            // A second call throws InvalidOperationException, so kinds and providers cannot change
            // after setup.
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            this.Context = context;
            this.Kinds = kinds;
            this.BuyerClientProvider = buyerClientProvider;
            this.OrderIdProvider = orderIdProvider;
            this.EventIdProvider = eventIdProvider;

            ParametersInitializationDone = true;
            return Task.CompletedTask;
        }
        public async Task InitializeAsync()
        {
            this.Initialize();

            // Only a list with exactly one kind gets a Kind metadata entry and a ViewInstanceId
            // named after that kind. Lists with several kinds or none keep the default.
            if (Kinds?.Length == 1)
            {
                this.Metadata.SetValue("Kind", Kinds[0]);
                this.ViewInstanceId = Kinds[0].ToString();
            }
        }

        #endregion

        #region ReinitializeItems

        Task ReinitializeItems()
        {
            if (IsSalesDocumentsList)
            {
                // Online lists limited to exactly one kind that passes the In check against
                // Invoice and Receipt use SalesDocumentListItemVM rows, and all other lists use
                // DocumentListItemVM. Both sources fetch synchronously through GetListItems,
                // wrapped in Task.FromResult.
                Items = new ReportSource<DocumentListItemModel, SalesDocumentListItemVM>(
                    (x, selectedProperties) => Task.FromResult(this.GetListItems(x, selectedProperties)),
                    (model) => new SalesDocumentListItemVM(model));
            }
            else
            {

                Items = new ReportSource<DocumentListItemModel, DocumentListItemVM>(
                    (x, selectedProperties) => Task.FromResult(this.GetListItems(x, selectedProperties)),
                    (model) => new DocumentListItemVM(model));

            }

            // A list scoped to one buyer drops the ClientName column. This happens only when the
            // source exposes a TypeColumnsDescriptorBuilder; otherwise the column stays.
            if (BuyerClientProvider != null)
            {
                if (Items is ICustomItemTypeColumnsDescriptorProvider cp)
                {
                    if (cp.GetTypeColumnsDescriptor() is FenraNix.UI.ComponentModel.TypeColumnsDescriptorBuilder descriptor)
                        descriptor.Remove("ClientName");
                }
            }

            return Task.CompletedTask;
        }

        #endregion


        #region Methods

        public override Boolean PersistListSettings => true;

        #endregion


        #region Object

        public override String ToString()
        {
            // With exactly one kind, the title is that kind's name, and it falls back to the
            // translated default when GetKindName returns null.
            return Kinds?.Length == 1
                ? DocumentHelper.GetKindName(this.Kinds.First()) ?? NetTranslationsHelper._TX("Dokumenty")
                : NetTranslationsHelper._TX("Dokumenty");
        }

        #endregion


        #region Helpers

        private void Initialize()
        {
            // Both flags are fixed here from the online state at the time InitializeAsync runs.
            this.CanUseFilters = VendoAppContext.IsOnline;
            this.IsSalesDocumentsList = VendoAppContext.IsOnline && Kinds?.Length == 1 && Kinds[0].In(EDocumentKind.Invoice, EDocumentKind.Receipt);
        }

        private IList<DocumentListItemModel> GetListItems(String textFilter, String[] selectedProperties)
        {
            // Builds new DocumentsListArgs on every query and invokes the three providers again.
            // When Filter is null, or its model is not a DocumentListFilter, null is passed as the
            // filter.
            return VendoUnitOfWork.Instance.GetRepository<IDocumentRepository>().GetList(new DocumentsListArgs(Kinds, BuyerClientProvider?.Invoke(), this.OrderIdProvider?.Invoke(), EventIdProvider?.Invoke(),
                textFilter, this.Filter?.Filter as DocumentListFilter, selectedProperties));
        }

        #endregion


        #region Filter

        /// <summary>
        /// Filter panel over a DocumentListFilter model in which each property reads and writes the
        /// model. Each CanRead flag is set in Initialize from the online state, the permissions and
        /// the context ids given in SetInitializationParameters.
        /// </summary>
        [UIIcon(IconProperty = nameof(Icon))]
        public class FilterVM : Allaren.UI.ViewModels.FilterVM<DocumentListFilter>
        {
            #region Properties
            public Int32? BuyerClientId { get; private set; }
            public Int32? OrderId { get; private set; }
            public Int32? EventId { get; private set; }
            [UILayout(0)]
            [DisplayName("Rodzaj dokumentu")]
            [VendoUILookup(nameof(DocumentKindLookup))]
            public EDocumentKind? DocumentKind
            {
                get => Model.EDocumentKind;
                set => this.SetValue(nameof(DocumentKind), () => Model.EDocumentKind, (v) => Model.EDocumentKind = v, value);
            }
            public Boolean DocumentKindCanRead { get; private set; }
            private EDocumentKind[] _supportedDocumentKinds;

            private IItemLookup _documentKindLookup;
            /// <summary>
            /// Built on first read from _supportedDocumentKinds and then kept. Reading it before
            /// SetInitializationParameters would fix the lookup to a null kind list.
            /// </summary>
            public IItemLookup DocumentKindLookup => this._documentKindLookup ?? (this._documentKindLookup = new DocumentKindLookup(this._supportedDocumentKinds));

            [UILayout(1)]
            [DisplayName("Okres od")]
            public DateTimeRange DateRange
            {
                // Returns the default DateTimeRange when the model holds no range.
                get => this.Model.DateRange.GetValueOrDefault();
                set => this.SetValue(() => this.Model.DateRange, x => this.Model.DateRange = x, value);
            }

            [UILayout(2)]
            [DisplayName("Otwarte")]
            public Boolean Opened
            {
                get => this.Model.Opened;
                set
                {
                    // Keeps at least one of Opened and Closed on. When SetValue returns true and
                    // both end up false, Closed is switched on. For example, with Opened true and
                    // Closed false, unchecking Opened turns Closed on.
                    if (this.SetValue(nameof(this.Opened), () => this.Model.Opened, x => this.Model.Opened = x, value) && !this.Model.Opened && !this.Model.Closed)
                        this.Model.Closed = true;
                }
            }
            public Boolean OpenedCanRead { get; private set; }

            [UILayout(3)]
            [DisplayName("Zamknięte")]
            public Boolean Closed
            {
                get => this.Model.Closed;
                set
                {
                    // Mirror of Opened: clearing Closed while Opened is already false turns Opened
                    // back on.
                    if (this.SetValue(nameof(this.Closed), () => this.Model.Closed, x => this.Model.Closed = x, value) && !this.Model.Opened && !this.Model.Closed)
                        this.Model.Opened = true;
                }
            }
            public Boolean ClosedCanRead { get; private set; }

            [UILayout(4)]
            [DisplayName("Seria")]
            [VendoUIDictionary(VendoDictionaryType.DocumentsSeries, IsMultiple = true)]
            public IList<String> Series
            {
                // Each read returns a new list made by ToList, so adding to the returned list
                // leaves the model unchanged; only assigning the property changes it.
                get => this.Model.Series?.ToList();
                set => this.Model.Series = value?.ToList();
            }

            [UILayout(5)]
            [DisplayName("Klient")]
            [VendoUIListLookup(VendoListType.Clients)]
            public Int32? ClientId
            {
                get => this.Model.ClientId;
                set => this.SetValue(nameof(this.ClientId), () => this.Model.ClientId, (x) => this.Model.ClientId = x, value);
            }
            public Boolean ClientIdCanRead { get; private set; }


            [UILayout(6)]
            [DisplayName("Forma płatności")]
            [VendoUIDictionary(VendoDictionaryType.PaymentForm)]
            public Int32? PaymentFormId
            {
                get => this.Model.PaymentFormId;
                set => this.SetValue(nameof(this.PaymentFormId), () => this.Model.PaymentFormId, (v) => this.Model.PaymentFormId = v, value);
            }
            public Boolean PaymentFormIdCanRead { get; private set; }

            [UILayout(7)]
            [DisplayName("Status płatności")]
            [UIEnumLookup(typeof(ePaymentStatus))]
            public ePaymentStatus? PaymentStatus
            {
                get => this.Model.PaymentStatus;
                set => this.SetValue(nameof(this.PaymentStatus), () => this.Model.PaymentStatus, (v) => this.Model.PaymentStatus = v, value);
            }
            public Boolean PaymentStatusCanRead { get; private set; }

            [UILayout(8)]
            [DisplayName("Opiekun")]
            [VendoUIDictionary(VendoDictionaryType.Employee)]
            public Int32? EmployeeAttendantId
            {
                get => this.Model.EmployeeAttendantId;
                set => this.SetValue(nameof(this.EmployeeAttendantId), () => this.Model.EmployeeAttendantId, (v) => this.Model.EmployeeAttendantId = v, value);
            }
            public Boolean EmployeeAttendantIdCanRead { get; private set; }


            [UILayout(9)]
            [DisplayName("Handlowiec")]
            [VendoUIDictionary(VendoDictionaryType.Employee)]
            public Int32? TraderId
            {
                get => this.Model.TraderId;
                set => this.SetValue(nameof(this.TraderId), () => this.Model.TraderId, (v) => this.Model.TraderId = v, value);
            }
            public Boolean TraderIdCanRead { get; private set; }

            #endregion


            #region Ctors

            [Obsolete("Initalize using VendoAsyncClassFactory", true)]
            public FilterVM()
            {

            }

            #endregion


            #region IInitializeAsync

            public async override Task InitializeAsync()
            {
                await base.InitializeAsync();

                this.Initialize();

                // A list tied to a buyer, order or event has its date range cleared, so its
                // documents are not limited by date.
                if (this.BuyerClientId != null || this.OrderId != null || this.EventId != null)
                    this.DateRange = default;
            }

            #endregion


            #region CreateModel

            protected override DocumentListFilter CreateModel()
            {
                var model = base.CreateModel();

                // Lists without any context id start with a month-precision DateTimeRange; lists
                // with a context id get no range here.
                if (this.BuyerClientId == default && this.OrderId == default && this.EventId == default)
                    model.DateRange = new DateTimeRange(DateTimePrecision.Month, false, 1, DateTimePrecision.Month);

                // Without permission to see other clients' documents, the attendant filter is
                // cleared, which matches EmployeeAttendantIdCanRead being false in that case.
                if (!VendoPermissionManager.CanAccessOtherClientsDocuments)
                    model.EmployeeAttendantId = default;

                return model;
            }

            #endregion


            #region Methods

            public Task SetInitializationParameters(ListVM listVM, EDocumentKind[] kinds, Int32? buyerClientId, Int32? orderId, Int32? eventId)
            {
                if (ParametersInitializationDone)
                    throw new InvalidOperationException();

                EDocumentKind? kind;
                // Several kinds give no single kind, and one kind gives that kind. A null array
                // gives null, but an empty array gives default(EDocumentKind), because
                // FirstOrDefault runs on the non-nullable array.
                if (kinds?.Length > 1)
                    kind = null;
                else
                    kind = kinds?.FirstOrDefault();

                // The key built from the kind and the context is passed to the base setup together
                // with the owning list.
                this.SetInitializationParameters(CreateKey(kind, buyerClientId, orderId), listVM);

                this.BuyerClientId = buyerClientId;
                this.OrderId = orderId;
                this.EventId = eventId;
                this._supportedDocumentKinds = kinds;

                ParametersInitializationDone = true;
                return Task.CompletedTask;
            }

            /// <summary>
            /// Examples: no kind with buyer 5 gives "DocumentFilter_ClientsContext", and no kind
            /// with only order 7 gives "DocumentFilterOrdersContext". With a kind, its integer
            /// value follows "DocumentFilter_". A buyer id takes precedence over an order id, and
            /// the event id never enters the key.
            /// </summary>
            private static String CreateKey(EDocumentKind? kind, Int32? buyerClientId, Int32? orderId)
            {
                var key = kind.HasValue ? "DocumentFilter_" + (Int32)kind.Value : "DocumentFilter";
                if (buyerClientId.HasValue)
                    key += "_ClientsContext";
                else if (orderId.HasValue)
                    key += "OrdersContext";
                return key;
            }

            public void Initialize()
            {
                this.OpenedCanRead = VendoAppContext.IsOnline;
                this.ClosedCanRead = VendoAppContext.IsOnline;
                // True only when the supported kinds are non-null and contain nothing but Invoice
                // and Receipt. A null array yields null, which does not equal false, while an
                // empty array yields true.
                this.PaymentFormIdCanRead = this._supportedDocumentKinds?.Except(new[] { EDocumentKind.Invoice, EDocumentKind.Receipt }).Any() == false;
                this.PaymentStatusCanRead = this._supportedDocumentKinds?.Except(new[] { EDocumentKind.Invoice, EDocumentKind.Receipt }).Any() == false;
                // The client filter is hidden when the list is already scoped to a buyer. The kind
                // filter is readable only for lists scoped to a buyer or an order.
                this.ClientIdCanRead = this.BuyerClientId == default;
                this.DocumentKindCanRead = this.BuyerClientId != default || this.OrderId != default;
                this.EmployeeAttendantIdCanRead = VendoAppContext.IsOnline && VendoPermissionManager.CanAccessOtherClientsDocuments;
                this.TraderIdCanRead = VendoAppContext.IsOnline;
            }

            public DateTimeRange DefaultDateRange => default;

            #endregion
        }

        #endregion

    }
}
