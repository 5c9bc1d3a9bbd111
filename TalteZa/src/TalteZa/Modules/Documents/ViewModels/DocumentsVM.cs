/*
 * Builds the document list view and its row types. DocumentsVM stores the optional kinds and the
 * buyer, order and event providers, and wires a local data-provider function into a ReportSource.
 * That function reads the stored values afresh each time it runs, so the query follows the current
 * context. The row type is SalesDocumentsItemVM, which adds an amount-to-pay column, only when
 * online with a single invoice or receipt kind; otherwise it is DocumentsItemVM. When online, the
 * nested FilterVM maps filter fields onto a DocumentListFilter, keeps at least one of opened or
 * closed checked, and builds its key from kind and context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using Vendo.Entities;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Modules.Documents.Controllers;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Resources;
using TalteZa.UI.Attributes;
using TalteZa.UI.Enums;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController(typeof(DocumentsController))]
    public sealed class DocumentsVM : ListVM
    {
        internal EDocumentKind[] Kinds { get; }
        internal Func<int?> BuyerClientProvider { get; }
        internal Func<int?> OrderIdProvider { get; }
        internal Func<int?> EventIdProvider { get; }

        /// <summary>
        /// Shorthand for a list restricted to one kind.
        /// </summary>
        public DocumentsVM(EDocumentKind kind) : this(new[] { kind })
        {
        }

        /// <summary>
        /// Every argument is optional. A null kinds array is passed to the repository as is, and
        /// the filter then offers every EDocumentKind.
        /// </summary>
        public DocumentsVM(
            EDocumentKind[] kinds = null,
            Func<int?> buyerClientProvider = null,
            Func<int?> orderIdProvider = null,
            Func<int?> eventIdProvider = null)
            : base(true)
        {
            Kinds = kinds;
            BuyerClientProvider = buyerClientProvider;
            OrderIdProvider = orderIdProvider;
            EventIdProvider = eventIdProvider;

            // A local function, so ReportSource can call it for every load. The Filter cast yields
            // null when there is no filter, as offline, or when its model is not a
            // DocumentListFilter.
            IList<DocumentListItemModel> DataProvider(
                string textFilter)
            {
                return UnitOfWork.Instance.DocumentRepository.GetDocumentList(
                    Kinds,
                    BuyerClientProvider?.Invoke(),
                    OrderIdProvider?.Invoke(),
                    EventIdProvider?.Invoke(),
                    textFilter,
                    Filter?.Filter as DocumentListFilter);
            }

            // kinds?.Length == 1 is false for null. For example, {Invoice} online gives sales
            // rows, while {Invoice, Receipt} gives plain rows.
            if (AppContext.IsOnline
                && kinds?.Length == 1
                && kinds[0].In(EDocumentKind.Invoice, EDocumentKind.Receipt))
            {
                Items = new ReportSource<DocumentListItemModel, SalesDocumentsItemVM>(DataProvider, (x) => new SalesDocumentsItemVM(x));
            }
            else
            {
                Items = new ReportSource<DocumentListItemModel, DocumentsItemVM>(DataProvider, (x) => new DocumentsItemVM(x));
            }

            // Opens the card for the focused row and reloads the list only when the card returns a
            // non-null result.
            EnterAction = () => CardManager.ShowCard<Document>(FocusedItemKey,
                (x) => x.WhenNotNull(Refresh));

            if (Kinds?.Length == 1)
            {
                // "Kind" is only set for a single-kind list, where the kind is unambiguous.
                Metadata.SetValue("Kind", Kinds[0]);
            }

            if (AppContext.IsOnline)
            {
                // The filter exists only online. Unlike DataProvider, it reads the providers once
                // here, so its key reflects the context at construction.
                Filter = new FilterVM(Kinds, BuyerClientProvider?.Invoke(), OrderIdProvider?.Invoke());
            }
        }

        public override string ToString()
        {
            return Names.Documents;
        }

        class FilterVM : TalteZa.UI.ViewModels.FilterVM<DocumentListFilter>, IFilterWithDateTimeRange
        {
            private FilterIntervalVM _filterIntervalVM;
            /// <summary>
            /// Never null after the constructor, so the CanRead checks below can use it directly.
            /// </summary>
            private readonly EDocumentKind[] _supportedDocumentKinds;

            [UILayout(0)]
            [UILookup(nameof(SupportedDocumentKinds), DataSourceSelectedItemMember = "FocusedItem", ValueMember = "Key", DisplayMember = "Display", ItemLookupType = typeof(UI.Lookups.EnumLookup<EDocumentKind>))]
            public EDocumentKind? DocumentKind
            {
                get { return Model.EDocumentKind; }
                set
                {
                    SetValue(nameof(DocumentKind), () => Model.EDocumentKind, (v) => Model.EDocumentKind = v, value);
                }
            }

            /// <summary>
            /// The kind picker is shown only when there is more than one kind to choose from.
            /// </summary>
            public bool DocumentKindCanRead { get; }

            public EnumDictionaryVM SupportedDocumentKinds
            {
                get
                {
                    // A new lookup is built on each read from the supported kinds only.
                    return new EnumDictionaryVM(typeof(EDocumentKind), true, _supportedDocumentKinds.Cast<object>());
                }
            }

            [UIBrowsable(false)]
            public FilterDateTimeRange DateTimeRange
            {
                get
                {
                    // A null Start or End becomes default(DateTime) in the returned range.
                    return new FilterDateTimeRange() { DateTimePart = Model.DateTimePart, Offset = Model.DateTimeOffset,
                        Start = Model.Start.GetValueOrDefault(), End = Model.End.GetValueOrDefault(), IsInfinityStart = Model.IsInfinityStart };
                }
                set
                {
                    Model.Start = value.Start;
                    Model.End = value.End;
                    Model.DateTimePart = value.DateTimePart;
                    Model.DateTimeOffset = value.Offset;
                    Model.IsInfinityStart = value.IsInfinityStart;
                }
            }

            [UILayout(5)]
            public FilterIntervalVM FilterIntervalVM
            {
                get;
            }

            [UILayout(2)]
            public bool Opened
            {
                get { return Model.Opened; }
                set
                {
                    // SetValue returns true only on a real change. Unchecking Opened while Closed
                    // is also off turns Closed on, so at least one stays set; for example,
                    // Opened=true, Closed=false, then uncheck Opened gives Closed=true.
                    if (SetValue(nameof(Opened), () => Model.Opened, (x) => Model.Opened = x, value))
                    {
                        if (!Model.Opened && !Model.Closed)
                            Model.Closed = true;
                    }
                }
            }
            
            public bool OpenedCanRead => AppContext.IsOnline;

            [UILayout(3)]
            public bool Closed
            {
                get { return Model.Closed; }
                set
                {
                    // This mirrors the Opened guard: clearing both flags re-enables Opened.
                    if (SetValue(nameof(Closed), () => Model.Closed, (x) => Model.Closed = x, value))
                    {
                        if (!Model.Opened && !Model.Closed)
                            Model.Opened = true;
                    }
                }
            }

            public bool ClosedCanRead => AppContext.IsOnline;

            [UILayout(3)]
            [UIListEditor(VendoListType.Clients, AllowNull = true)]
            public int? ClientId
            {
                get { return Model.ClientId; }
                set { SetValue(nameof(ClientId), () => Model.ClientId, (x) => Model.ClientId = x, value); }
            }

            [UILayout(6)]
            [UIVendoDictionary(DbDictionaryType.PaymentForm, true, SupportsDbDictionarySearchFilter.FromDbType, AllowNull = true)]
            public int? PaymentFormId
            {
                get
                {
                    return Model.PaymentFormId;
                }
                set
                {
                    SetValue(nameof(PaymentFormId), () => Model.PaymentFormId, (v) => Model.PaymentFormId = v, value);
                }
            }

            public bool PaymentFormIdCanRead
            {
                get
                {
                    // True only when every supported kind is Invoice or Receipt, because Except
                    // then leaves nothing. For example, {Invoice} gives true, and adding any other
                    // kind gives false.
                    return !_supportedDocumentKinds.Except(new[] { EDocumentKind.Invoice, EDocumentKind.Receipt }).Any();
                }
            }

            [UILayout(7)]
            [UIEnumLookup(typeof(ePaymentStatus), true, AllowNull = true)]
            public ePaymentStatus? PaymentStatus
            {
                get
                {
                    return Model.PaymentStatus;
                }
                set
                {
                    SetValue(nameof(PaymentStatus), () => Model.PaymentStatus, (v) => Model.PaymentStatus = v, value);
                }
            }

            public bool PaymentStatusCanRead
            {
                get
                {
                    // Same rule as PaymentFormIdCanRead, so both payment fields appear and hide
                    // together.
                    return !_supportedDocumentKinds.Except(new[] { EDocumentKind.Invoice, EDocumentKind.Receipt }).Any();
                }
            }

            public FilterVM(EDocumentKind[] supportedDocumentKinds, int? buyerClientId, int? orderId)
                : base(CreateKey(supportedDocumentKinds?.Length == 1 ? supportedDocumentKinds[0] : (EDocumentKind?)null, buyerClientId, orderId))
            {
                // A null array means every value of EDocumentKind is supported.
                _supportedDocumentKinds = supportedDocumentKinds ?? (EDocumentKind[])Enum.GetValues(typeof(EDocumentKind));
                DocumentKindCanRead = _supportedDocumentKinds.Length > 1;
                FilterIntervalVM = new FilterIntervalVM(this);
            }

            protected override void ClearCore()
            {
                // Opened is set true before Closed is set false, so the Closed guard finds Opened
                // already on and does not flip it. The reset state is open documents only.
                FilterIntervalVM.IntervalKind = null;
                DocumentKind = null;
                Opened = true;
                Closed = false;
                ClientId = null;
                PaymentFormId = null;
                PaymentStatus = null;
            }

            private static string CreateKey(EDocumentKind? kind, int? buyerClientId, int? orderId)
            {
                // A single kind adds its integer value after "DocumentFilter_". A buyer id appends
                // "_ClientsContext"; otherwise an order id appends its suffix as written. A buyer
                // wins when both are given.
                var r = kind.HasValue
                    ? $"DocumentFilter_{(int)kind.Value}" : $"DocumentFilter";

                if (buyerClientId.HasValue)
                    r += "_ClientsContext";
                else if (orderId.HasValue)
                    r += "OrdersContext";

                return r;
            }
        }
    }

    /// <summary>
    /// List row over a DocumentListItemModel. The explicit interface member hands out the wrapped
    /// Document entity for card handling.
    /// </summary>
    public class DocumentsItemVM : ListItemVM, IEntityContainer<Document>
    {
        public DocumentListItemModel Model { get; }

        Document IEntityContainer<Document>.Model => Model.Model;

        public override int Id => Model.Id;

        public override string DisplayName => FullNumber;

        public StyleColor PrimaryTextColor
        {
            get
            {
                // Closed documents use the standard text color. Open ones are indigo, a lighter
                // shade in dark mode.
                if (Model.IsClosed)
                    return UIStyleManager.PrimaryTextColor;
                else
                    return TalteZa.Data.Settings.CentralSettingsManager.IsDarkMode ? AppColors.LightIndigo : AppColors.Indigo;
            }
        }

        public StyleColor SecondaryTextColor
        {
            get
            {
                if (Model.IsClosed)
                    return UIStyleManager.SecondaryTextColor;
                else
                    return TalteZa.Data.Settings.CentralSettingsManager.IsDarkMode ? AppColors.LightIndigo : AppColors.Indigo;
            }
        }

        [UIStyle(ColorProperty = nameof(PrimaryTextColor), FontProperty = "BoldFont")]
        [DisplayName("Numer")]
        [UIListColumn(0)]
        [UILayout(0, 0)]
        public string FullNumber => Model.FullNumber;

        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [DisplayName("Wartość netto")]
        [UIListColumn(3)]
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.End)]
        public string NetValueCurrency => Model.NetValue.ToString("F") + " " + Model.CurrencyCode;

        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [DisplayName("Data1")]
        [UIListColumn(1)]
        [UILayout(1, 0)]
        public string Date1 => Model.Date1.ToString("dd-MM-yyyy");

        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [DisplayName("Wartość brutto")]
        [UIListColumn(4)]
        [UILayout(1, 1, HorizontalOptions = LayoutOptions.End)]
        public string GrossValueCurrency => Model.GrossValue.ToString("F") + " " + Model.CurrencyCode;

        [UIStyle(ColorProperty = nameof(SecondaryTextColor))]
        [DisplayName("Klient")]
        [UIListColumn(2)]
        [UILayout(2, 0, ColumnSpan = 2)]
        public string ClientName => Model.ClientName;

        public DocumentsItemVM(DocumentListItemModel model)
        {
            Model = model;
        }
    }

    /// <summary>
    /// Sales row that adds the outstanding amount column.
    /// </summary>
    public class SalesDocumentsItemVM : DocumentsItemVM
    {
        public StyleColor ThirdTextColor
        {
            get
            {
                // Red only for the listed kind ids with a positive balance; for example, gross 100
                // and paid 40 leave 60, which is red. A zero or overpaid balance falls through to
                // the usual closed or open color.
                if(Model.KindId.In(1,7) && Model.GrossValue - Model.Paid > 0)
                {
                    return AppColors.Red;
                }
                if (Model.IsClosed)
                    return UIStyleManager.SecondaryTextColor;
                
                return TalteZa.Data.Settings.CentralSettingsManager.IsDarkMode ? AppColors.LightIndigo : AppColors.Indigo;
            }
        }

        [UIStyle(ColorProperty = nameof(ThirdTextColor))]
        [DisplayName("Do zapłaty")]
        [UIListColumn(1)]
        [UILayout(3, ColumnSpan =2, HorizontalOptions = LayoutOptions.End)]
        public string Paid => "Do zapłaty: " + (Model.GrossValue - Model.Paid).ToString("F") + " " + Model.CurrencyCode;

        public SalesDocumentsItemVM(DocumentListItemModel model)
            :base(model)
        {
        }
    }
}
