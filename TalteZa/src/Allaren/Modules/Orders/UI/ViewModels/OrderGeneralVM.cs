/*
 * Backs the general tab of an order's card, with three groups: basic data, user-defined parameters
 * and other descriptions. Each field reads or writes the Order model. Companion CanRead, CanWrite
 * and Name properties are computed from the model, mostly from the order's type, and the lazily
 * chosen FieldsStateHelper supplies some labels and visibility. InitializeAsync must run before
 * display, because it computes GroupOtherCanRead and creates the user fields child. Several
 * lookups and lists are built on first access and kept. GetTypeDescriptor drops the series or the
 * order number from the described properties, depending on whether the order has been created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using Vendo.API.DTO;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Data.Helpers;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    [UIController]
    public class OrderGeneralVM : LogicEntityGeneralElementVM<Order>, IInitializeAsync, ICustomTypeDescriptorProvider
    {
        private UserFieldsVM _userFields;
        private IList<IDictionaryItem> _statuses;
        private IItemLookup _orderKinds;
        private FieldStatesHelper m_fieldsStateHelper;
        private DurationsVM _durationsVM;
        private IItemLookup _documentSeriesLookup;
        private IItemLookup _statusesLookup;

        public FieldStatesHelper FieldsStateHelper
        {
            // The helper is chosen from this view model on first access and then kept, so it
            // reflects the model as it was at that moment.
            get { return m_fieldsStateHelper ??= OrderFieldStatesHelper.GetHelperForOrderType(this); }
        }

        [UILayout(44), UIGroup]
        public string GroupBasic => NetTranslationsHelper._TX("Dane podstawowe");

        [UILayout(47), UIGroup]
        [DisplayName("Parametry")]
        public string GroupUserFields => NetTranslationsHelper._TX("Parametry");

        /// <summary>
        /// False while Userfields is null, which is the case before InitializeAsync, and also when
        /// the user fields have nothing visible.
        /// </summary>
        public bool GroupUserFieldsCanRead => Userfields?.HasVisibleProperties ?? false;

        [UILayout(52), UIGroup]
        public string GroupOther => NetTranslationsHelper._TX("Pozostałe");

        /// <summary>
        /// This is set only by Initialize and stays false until Initialize has run.
        /// </summary>
        public bool GroupOtherCanRead { get; private set; }

        [UILayout(59, Row = 0, Column = 0)]
        [DisplayName("Numer zlecenia")]
        [UIGroup(nameof(GroupBasic))]
        public string OrderNumber => Model.OrderNumber;

        /// <summary>
        /// The number shows only when Model.IsInVendo() returns true.
        /// </summary>
        public bool OrderNumberCanRead => Model.IsInVendo();

        [UILayout(66, Row = 0, Column = 0)]
        [DisplayName("Seria")]
        [UIGroup(nameof(GroupBasic))]
        [VendoUILookup(nameof(DocumentSeriesLookup))]
        public string Series
        {
            // The series is trimmed for display but stored exactly as typed.
            get { return Model.Series?.Trim(); }
            set { Model.Series = value; }
        }

        /// <summary>
        /// This is built on first access, limited to active series, and then reused.
        /// </summary>
        public IItemLookup DocumentSeriesLookup => _documentSeriesLookup ??= VendoUILookup.Create(
            VendoDictionaryType.OrderSeries,
            filter: PredefinedFilters.DocumentSeries.Active);

        /// <summary>
        /// The series is readable only while the order is not created; after creation
        /// GetTypeDescriptor removes it altogether.
        /// </summary>
        public bool SeriesCanRead => Model.IsCreated() == false;

        [UILayout(77, Row = 0, Column = 1)]
        [DisplayName("Stan realizacji")]
        [UIStyle(ColorProperty = nameof(RealizationStateColor))]
        [UIGroup(nameof(GroupBasic))]
        public BrowsableOrderRealizationStates RealizationState
        {
            // A null state shows as 0, which is Preplanned. Both directions cast by number, so the
            // two enums must keep the same numbers for each state.
            get => (BrowsableOrderRealizationStates)(Model.RealizationState ?? 0);
            set => Model.RealizationState = (OrderRealizationState)value;
        }

        public UIColor RealizationStateColor
        {
            get
            {
                // Only Executed is coloured green; every other state uses the default colour.
                switch (RealizationState)
                {
                    case BrowsableOrderRealizationStates.Executed: return UIColors.Green;
                }

                return UIColors.Default;
            }
        }

        [UILayout(88, Row = 1, Column = 0, ColumnSpan = 2)]
        [DisplayName("Data wpisu")]
        [UILabel(TextProperty = nameof(StartDateName))]
        [UIGroup(nameof(GroupBasic))]
        public DateTime StartDate
        {
            // A null start date is shown as DateTime.MinValue, and a null end date below as
            // DateTime.MaxValue.
            get => Model.StartDate ?? DateTime.MinValue;
            set => SetValue(nameof(StartDate), () => Model.StartDate, v => Model.StartDate = v, value);
        }

        public string StartDateName => FieldsStateHelper.DisplayName(nameof(StartDate));

        [UILayout(99, Row = 2, Column = 0, ColumnSpan = 2)]
        [DisplayName("Termin zakończenia")]
        [UILabel(TextProperty = nameof(EndDateName))]
        [UIDateTime(UIDateTimeType.RelativeText)]
        [UIGroup(nameof(GroupBasic))]
        public DateTime EndDate
        {
            get => Model.EndDate ?? DateTime.MaxValue;
            set => SetValue(nameof(EndDate), () => Model.EndDate, v => Model.EndDate = v, value);
        }

        public string EndDateName => FieldsStateHelper.DisplayName(nameof(EndDate));

        [UILayout(111, Row = 3, ColumnSpan = 2)]
        [UILabel(TextProperty = nameof(CreationDateName))]
        [UIGroup(nameof(GroupBasic))]
        public DateTime CreationDate
        {
            // A null creation date is shown as default(DateTime). The field is never writable
            // here, and its visibility and label come from the helper.
            get => Model.CreationDate.GetValueOrDefault();
            set => SetValue(nameof(CreationDate), () => Model.CreationDate, v => Model.CreationDate = v, value);
        }

        public bool CreationDateCanWrite => false;

        public bool CreationDateCanRead => FieldsStateHelper.IsVisible(nameof(CreationDate));

        public string CreationDateName => FieldsStateHelper.DisplayName(nameof(CreationDate));

        [UILayout(123, Row = 4, ColumnSpan = 2)]
        [DisplayName("Termin realizacji")]
        [UIDateTime(UIDateTimeType.RelativeText)]
        [UIGroup(nameof(GroupBasic))]
        public DateTime ClosingDate
        {
            get => Model.ClosingDate.GetValueOrDefault();
            set => SetValue(nameof(ClosingDate), () => Model.ClosingDate, v => Model.ClosingDate = v, value);
        }

        /// <summary>
        /// The closing date is shown only for service orders.
        /// </summary>
        public bool ClosingDateCanRead => Model.EType == EOrderType.Service;

        [UILayout(134, Row = 5, ColumnSpan = 2)]
        [UIGroup(nameof(GroupBasic))]
        public int? Id => Model.Id;

        /// <summary>
        /// The id is shown only once the model has one.
        /// </summary>
        public bool IdCanRead => Id != null;

        [UILayout(139, Row = 6, Column = 0, ColumnSpan = 2)]
        [DisplayName("Model")]
        [UIGroup(nameof(GroupBasic))]
        [VendoUIListLookup(VendoListType.Articles)]
        public int? ModelId
        {
            get => Model.ModelId;
            set => SetValue(nameof(ModelId), () => Model.ModelId, v => Model.ModelId = v, value);
        }

        /// <summary>
        /// This is readable only for service orders of the single-object kind. A null service order
        /// type is compared as the enum's default value.
        /// </summary>
        public bool ModelIdCanRead => Model.EType == EOrderType.Service &&
                                      Model.EServiceOrderType.GetValueOrDefault() == EServiceOrderType.SingleObject;

        [UILayout(149, Row = 7, Column = 0, ColumnSpan = 2)]
        [DisplayName("Klient")]
        [UILabel(TextProperty = nameof(ClientIdName))]
        [UILink(LinkProperty = nameof(ClientLink))]
        [UIGroup(nameof(GroupBasic))]
        [VendoUIListLookup(VendoListType.Clients)]
        public int? Client
        {
            get => Model.ClientId;
            set => SetValue(nameof(Client), () => Model.ClientId, v => Model.ClientId = v, value);
        }

        public string ClientIdName => FieldsStateHelper.DisplayName(nameof(Client));

        /// <summary>
        /// The link is built from the current client id, which may be null.
        /// </summary>
        public IRecordInfo ClientLink => RecordInfo.Create(TypDanychRekordu.Klient, Client);

        [UILayout(163, Row = 8, Column = 0, ColumnSpan = 2)]
        [DisplayName("Miejsce")]
        [UIGroup(nameof(GroupBasic))]
        public string Place
        {
            get => Model.Place;
            set => SetValue(nameof(Place), () => Model.Place, v => Model.Place = v, value);
        }

        public bool PlaceCanRead => Model.EType == EOrderType.Service;

        [UILayout(172, Row = 9, Column = 0, ColumnSpan = 2)]
        [DisplayName("Kontakt")]
        [UIGroup(nameof(GroupBasic))]
        public string Contact
        {
            get => Model.Contact;
            set => SetValue(nameof(Contact), () => Model.Contact, v => Model.Contact = v, value);
        }

        public bool ContactCanRead => Model.EType == EOrderType.Service;

        [UILayout(181, Row = 10, ColumnSpan = 2)]
        [DisplayName("Kierownik")]
        [UILabel(TextProperty = nameof(SupervisorName))]
        [VendoUIDictionary(VendoDictionaryType.Employee)]
        [UIGroup(nameof(GroupBasic))]
        public int? Supervisor
        {
            get => Model.SupervisorId;
            set => SetValue(nameof(Supervisor), () => Model.SupervisorId, v => Model.SupervisorId = v, value);
        }

        public string SupervisorName => FieldsStateHelper.DisplayName(nameof(Supervisor));

        [UILayout(193, Row = 11, ColumnSpan = 2)]
        [DisplayName("Status")]
        [UILink(LinkProperty = nameof(StatusLink))]
        [VendoUILookup(nameof(StatusesLookup))]
        [UIGroup(nameof(GroupBasic))]
        public int? StatusId
        {
            get => Model.StatusId;
            set => SetValue(nameof(StatusId), () => Model.StatusId, v => Model.StatusId = v, value);
        }

        /// <summary>
        /// The statuses are filtered by the model's kind as it is at first access. The lookup is
        /// then cached, so a later change of kind does not rebuild it.
        /// </summary>
        public IItemLookup StatusesLookup => _statusesLookup ??= VendoUILookup.Create(VendoDictionaryType.Status,
            Model.GetKind(),
            filter: PredefinedFilters.Statuses.ForOrders);

        /// <summary>
        /// The status is shown but never editable on this page.
        /// </summary>
        public bool StatusIdCanWrite => false;

        [UIBrowsable(false)]
        public IList<IDictionaryItem> StatusDataSource =>
            _statuses ??= VendoDictionaries.GetStatuses(TypDanychRekordu.Zlecenie, Model.GetKind().GetValueOrDefault())
                .OrderBy(x => x.Name).Cast<IDictionaryItem>().ToList();

        [UIBrowsable(false)]
        public object StatusLink => new ObjectStatus()
        {
            ObjectDataType = Model.GetDataType(),
            ObjectId = Model.Id.GetValueOrDefault()
        };

        [UILayout(210, Row = 12, ColumnSpan = 2)]
        [DisplayName("Rodzaj")]
        [VendoUILookup(nameof(OrderKinds))]
        [UIGroup(nameof(GroupBasic))]
        public int? OrderKind
        {
            get => Model.OrderKindId;
            set => SetValue(nameof(OrderKind), () => Model.OrderKindId, x => Model.OrderKindId = x, value);
        }

        /// <summary>
        /// The kind is offered only when the settings of the order's type are not custom.
        /// GetSettings falls back to a fresh settings object when the profile lists no settings for
        /// that type.
        /// </summary>
        public bool OrderKindCanRead => Model.EType.GetSettings().IsCustom == false;

        [DisplayName("Rodzaje zleceń")]
        [UIBrowsable(false)]
        public IItemLookup OrderKinds => _orderKinds ??= VendoUILookup.Create(VendoDictionaryType.OrderKind, Model.Type);

        [UILayout(220, Row = 13, ColumnSpan = 2)]
        [DisplayName("Nazwa projektu")]
        [UILabel(TextProperty = nameof(ProjectNameDisplay))]
        [UIGroup(nameof(GroupBasic))]
        public string ProjectName
        {
            get => Model.ProjectName;
            set => SetValue(nameof(ProjectName), () => Model.ProjectName, x => Model.ProjectName = x, value);
        }

        public string ProjectNameDisplay
        {
            // The project name field is labelled "Miejsce" for service orders and "Nazwa" for all
            // others.
            get { return Model.EType == EOrderType.Service ? NetTranslationsHelper._TX("Miejsce") : NetTranslationsHelper._TX("Nazwa"); }
        }


        [DisplayName("Temat")]
        [UILayout(232, Row = 14, ColumnSpan = 2)]
        [UIGroup(nameof(GroupBasic))]
        public string Subject
        {
            get => Model.Subject;
            set => Model.Subject = value;
        }

        public bool SubjectCanRead => Model.EType == EOrderType.Service;

        [UILayout(242, Row = 15, ColumnSpan = 2)]
        [DisplayName("Rbh przepracowane / planowane")]
        [UILabel(Show = true)]
        [UIGroup(nameof(GroupBasic))]
        public DurationsVM PlannedWorkedDuration =>
            GetOrCreateChild(ref _durationsVM, () =>
            {
                DurationVM duration = new DurationVM(() => (double)Model.WorkedRealizationInMinutes.GetValueOrDefault(),
                    v => Model.WorkedRealizationInMinutes = (decimal)v)
                {
                    CanWrite = false
                };

                decimal? worked = Model.WorkedRealizationInMinutes;
                decimal? planned = Model.PlannedRealizationInMinutes;

                // The warning colour is decided only when the child is created. For example, 120
                // worked and 90 planned turns it red, 60 worked and 90 planned does not, and a
                // null on either side never does.
                if (worked > planned && worked != null && planned != null)
                {
                    duration.TextColor = UIColors.Danger;
                }

                return new DurationsVM
                {
                    WorkedDuration = duration,
                    PlannedDuration = new DurationVM(() => (double)Model.PlannedRealizationInMinutes.GetValueOrDefault(),
                        v => Model.PlannedRealizationInMinutes = (decimal)v)
                    {
                        CanWrite = true
                    }
                };
            });

        [UILayout(14, 0, LayoutType = UILayoutEngineType.GridDefault, ColumnSpan = 2)]
        [UILabel(Show = false)]
        [UIGroup(nameof(GroupUserFields))]
        public UserFieldsVM Userfields { get; private set; }

        [DisplayName("Opis")]
        [UILayout(263, Row = 15, Column = 0, ColumnSpan = 2)]
        [UIGroup(nameof(GroupOther))]
        public string Description
        {
            get => Model.Description;
            set => SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value);
        }

        /// <summary>
        /// The description is hidden for project orders.
        /// </summary>
        public bool DescriptionCanRead => Model.EType != EOrderType.Project;

        [DisplayName("Opis końcowy")]
        [UILayout(273, Row = 16, Column = 0, ColumnSpan = 2)]
        [UIGroup(nameof(GroupOther))]
        public string FinalDescription
        {
            get => Model.FinalDescription;
            set => SetValue(nameof(FinalDescription), () => Model.FinalDescription, v => Model.FinalDescription = v, value);
        }

        public bool FinalDescriptionCanRead => Model.EType == EOrderType.Service;


        #region Constructors

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public OrderGeneralVM()
        {
        }

        #endregion

        #region IInitializeAsync

        public override async Task InitializeAsync()
        {
            // Initialize runs first so that GroupOtherCanRead is set. Only then are the user
            // fields built from the model and registered as a child.
            Initialize();
            Userfields = await UserFieldsVM.Create(() => Model);
            SetChild(Userfields);
        }

        #endregion

        #region ICustomTypeDescriptorProvider

        public ITypeDescriptor GetTypeDescriptor()
        {
            // The descriptor starts from the runtime type's properties and removes one of them. A
            // created order loses Series, since it already has a number. A new order loses
            // OrderNumber. If the property is not found, nothing is removed.
            TypeDescriptorBuilder builder = new TypeDescriptorBuilder(GetType());

            IPropertyDescriptor c = null;
            if (Model.IsCreated())
            {
                c = builder.Properties.FirstOrDefault(x => x.Name == nameof(Series));
            }
            else
            {
                c = builder.Properties.FirstOrDefault(x => x.Name == nameof(OrderNumber));
            }

            if (c != null)
            {
                builder.Properties.Remove(c);
            }

            return builder.Create();
        }

        #endregion

        public void Initialize()
        {
            // This is computed once from the order type. For a service order the final description
            // makes it true, and for a project order both parts are false, so the group stays
            // hidden.
            GroupOtherCanRead = DescriptionCanRead || FinalDescriptionCanRead;
        }
    }


}
