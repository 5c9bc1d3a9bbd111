/*
 * Edits the general section of an order as a grouped form bound to the Order model. Each editable
 * property reads from the model, substituting a fallback for nulls, and writes back through
 * SetValue with getter and setter lambdas. Companion properties ending in CanRead or CanWrite, and
 * the label-name properties, switch on the order's EType, so one form serves service, process,
 * project and production orders. Status and order-kind pickers draw from DbDictionaries: statuses
 * are cached per view model, while order kinds are rebuilt on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Allaren.API.DTO;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.UserFields;
using TalteZa.Resources;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using Allaren.UI.Converters;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Orders.ViewModels
{
    using UIAllarenDictionaryAttribute = TalteZa.UI.Attributes.UIVendoDictionaryAttribute;
	[UIController]
	public class OrderGeneralVM : LogicEntityGeneralElementVM<Order>
	{
		private UserFieldsVM _userFields;

		private IList<IDictionaryItem> _statuses;

		/// <summary>
		/// Delegates to Order.CanWrite for the current model.
		/// </summary>
		public bool CanWrite => Order.CanWrite(Model);

		[UILayout(0)]
		public string GroupBasic => Names.Basic;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 0, Column = 0)]
		public string OrderNumber => Model.OrderNumber;

		public bool OrderNumberCanRead => Model.IsInAllaren();

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 0, Column = 1)]
		public OrderRealizationState RealizationState
		{
			// A null state reads as the enum's default value.
			get => Model.RealizationState ?? default(OrderRealizationState);
			set => SetValue(nameof(RealizationState), () => Model.RealizationState, v => Model.RealizationState = v, value);
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 1, Column = 0, ColumnSpan = 2)]
		[UILabel(TextProperty = nameof(StartDateName))]
		public DateTime StartDate
		{
			// An unset start reads as DateTime.MinValue, and an unset end reads as
			// DateTime.MaxValue, so an empty range shows as open-ended. Any date picked is written
			// into the nullable model field.
			get => Model.StartDate ?? DateTime.MinValue;
			set => SetValue(nameof(StartDate), () => Model.StartDate, v => Model.StartDate = v, value);
		}

		/// <summary>
		/// Label text depends on the order type. Any EType outside the four listed throws when the
		/// label is read.
		/// </summary>
		public string StartDateName => Model.EType switch
		{
			EOrderType.Service => "Realizacja od",
			EOrderType.Process or EOrderType.Project or EOrderType.Production => "Data rozpoczęcia",
			_ => throw new Exception("Unsupported order type"),
		};

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 2, Column = 0, ColumnSpan = 2)]
		[UILabel(TextProperty = nameof(EndDateName))]
		public DateTime EndDate
		{
			get => Model.EndDate ?? DateTime.MaxValue;
			set => SetValue(nameof(EndDate), () => Model.EndDate, v => Model.EndDate = v, value);
		}

		public string EndDateName => Model.EType switch
		{
			EOrderType.Service => "Realizacja do",
			EOrderType.Process or EOrderType.Project or EOrderType.Production => "Termin zakończenia",
			_ => throw new Exception("Unsupported order type"),
		};

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 3, ColumnSpan = 2)]
		[UILabel(TextProperty = nameof(CreationDateName))]
		public DateTime CreationDate
		{
			// default(DateTime) is the same value as DateTime.MinValue.
			get => Model.CreationDate ?? default(DateTime);
			set => SetValue(nameof(CreationDate), () => Model.CreationDate, v => Model.CreationDate = v, value);
		}

		/// <summary>
		/// Creation date is always read-only.
		/// </summary>
		public bool CreationDateCanWrite => false;

		public bool CreationDateCanRead => Model.EType == EOrderType.Service;

		/// <summary>
		/// Unlike the other label switches, this one throws NotSupportedException for an unlisted
		/// type.
		/// </summary>
		public string CreationDateName => Model.EType switch
		{
			EOrderType.Service or EOrderType.Production => "Data założenia",
			EOrderType.Process or EOrderType.Project => "Data wpisu",
			_ => throw new NotSupportedException(),
		};

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 4, ColumnSpan = 2)]
		[UIDateTime(UIDateTimeType.DateTime)]
		public DateTime ClosingDate
		{
			get => Model.ClosingDate ?? default(DateTime);
			set => SetValue(nameof(ClosingDate), () => Model.ClosingDate, v => Model.ClosingDate = v, value);
		}

		public bool ClosingDateCanRead => Model.EType == EOrderType.Service;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 5, ColumnSpan = 2)]
		public int? Id => Model.Id;

		/// <summary>
		/// The Id row applies only to an order that already has an id.
		/// </summary>
		public bool IdCanRead => Id != null;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 6, Column = 0, ColumnSpan = 2)]
		[UIListEditor(AllarenListType.Articles)]
		public int? ModelId
		{
			get => Model.ModelId;
			set => SetValue(nameof(ModelId), () => Model.ModelId, v => Model.ModelId = v, value);
		}

		/// <summary>
		/// Both conditions must hold. A null service order type is compared as the enum's default
		/// value.
		/// </summary>
		public bool ModelIdCanRead => Model.EType == EOrderType.Service && Model.EServiceOrderType.GetValueOrDefault() == EServiceOrderType.SingleObject;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 7, Column = 0, ColumnSpan = 2)]
		[UIListEditor(AllarenListType.Clients)]
		[UILabel(TextProperty = nameof(ClientIdName))]
		public int? Client
		{
			get => Model.ClientId;
			set => SetValue(nameof(Client), () => Model.ClientId, v => Model.ClientId = v, value);
		}

		/// <summary>
		/// The client row's label differs per order type and throws for any other type.
		/// </summary>
		public string ClientIdName => Model.EType switch
		{
			EOrderType.Process or EOrderType.Project => "Klient",
			EOrderType.Service => "Zlecający",
			EOrderType.Production => "Odbiorca",
			_ => throw new Exception("Unsupported order type"),
		};

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 8, Column = 0, ColumnSpan = 2)]
		public string Place
		{
			get => Model.Place;
			set => SetValue(nameof(Place), () => Model.Place, v => Model.Place = v, value);
		}

		public bool PlaceCanRead => Model.EType == EOrderType.Service;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 9, Column = 0, ColumnSpan = 2)]
		public string Contact
		{
			get => Model.Contact;
			set => SetValue(nameof(Contact), () => Model.Contact, v => Model.Contact = v, value);
		}

		public bool ContactCanRead => Model.EType == EOrderType.Service;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 10, ColumnSpan = 2)]
		[UIAllarenDictionary(DbDictionaryType.Employee, false, SupportsDbDictionarySearchFilter.FromDbType)]
		public int? Supervisor
		{
			get => Model.SupervisorId;
			set => SetValue(nameof(Supervisor), () => Model.SupervisorId, v => Model.SupervisorId = v, value);
		}

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 11, ColumnSpan = 2)]
		[UIDictionary(nameof(StatusDataSource), DisplayMember = nameof(IDictionaryItem.Name), ValueMember = nameof(IDictionaryItem.Id))]
		[UILabel(LinkProperty = nameof(StatusLink))]
		public int? StatusId
		{
			get => Model.StatusId;
			set => SetValue(nameof(StatusId), () => Model.StatusId, v => Model.StatusId = v, value);
		}

		public bool StatusIdCanWrite => false;

		[UIBrowsable(false)]
		public IList<IDictionaryItem> StatusDataSource => _statuses ??
			(_statuses = DbDictionaries.GetStatuses(TypDanychRekordu.ZleceniaWBazieAllaren, Model.GetKind() ?? default).OrderBy(x => x.Name).Cast<IDictionaryItem>().ToList());

		[UIBrowsable(false)]
		public object StatusLink => new ObjectStatus
		{
			ObjectDataType = Model.GetDataType(),
			ObjectId = Model.Id ?? default,
		};

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 12, ColumnSpan = 2)]
		[UILookup(nameof(OrderKinds), DataSourceSelectedItemMember = nameof(DictionaryBaseVM<IDictionaryItem>.FocusedItem), ValueMember = nameof(DisplayVM.Key), DisplayMember = nameof(DisplayVM.Display), ItemLookupType = typeof(OrderKindItemLookup))]
		public int? OrderKind
		{
			get => Model.OrderKindId;
			set => SetValue(nameof(OrderKind), () => Model.OrderKindId, x => Model.OrderKindId = x, value);
		}

		private static DictionaryBaseVM<IDictionaryItem> GetOrderKinds(EOrderType? type = null)
		{
			return new DictionaryBaseVM<IDictionaryItem>(DbDictionaries.GetDictionaryByType(DbDictionaryType.OrderKind), x => x.Id, x => x.Name);
		}

		[UIBrowsable(false)]
		public DictionaryBaseVM<IDictionaryItem> OrderKinds => new DictionaryBaseVM<IDictionaryItem>(
			DbDictionaries.GetOrderKinds(Model.EType).Cast<IDictionaryItem>().ToList(),
			x => x.Id, x => x.Name);

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 13, ColumnSpan = 2)]
		public string ProjectName
		{
			get => Model.ProjectName;
			set => SetValue(nameof(ProjectName), () => Model.ProjectName, v => Model.ProjectName = v, value);
		}

		public bool ProjectNameCanRead => Model.EType == EOrderType.Project;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(14, 0, ColumnSpan = 2, LayoutType = UILayoutEngineType.StackLayout)]
		[UILabel(Show = false)]
		public UserFieldsVM Userfields => GetOrCreateChild(ref _userFields, () => UserFieldsVM.Create(Model));

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 15, Column = 0, ColumnSpan = 2)]
		public string Description
		{
			get => Model.Description;
			set => SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value);
		}

		/// <summary>
		/// Description applies to every type except project orders.
		/// </summary>
		public bool DescriptionCanRead => Model.EType != EOrderType.Project;

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 16, Column = 0, ColumnSpan = 2)]
		public string FinalDescription
		{
			get => Model.FinalDescription;
			set => SetValue(nameof(FinalDescription), () => Model.FinalDescription, v => Model.FinalDescription = v, value);
		}

		public bool FinalDescriptionCanRead => Model.EType == EOrderType.Service;

		public class OrderKindItemLookup : IItemLookup
		{
			public ReadOnlyCollection<DisplayVM> Items { get; }

			/// <summary>
			/// Loads all order kinds without a type filter. A null name falls back to ToString, and
			/// the items are sorted by display text.
			/// </summary>
			public OrderKindItemLookup()
			{
				Items = DbDictionaries.GetOrderKinds()
					.Select(x => new DisplayVM(x.Id, x.Name ?? x.ToString()))
					.OrderBy(x => x.Display)
					.ToList().AsReadOnly();
			}

			public IList<object> Lookup(IList<object> keys)
			{
				// Returns matches in Items order (by display text), not in key order, and drops
				// unknown keys. Example: keys [3, 1] give the items for 1 and 3 sorted by their
				// names. Contains uses object equality, so a key boxed as a different numeric type
				// than DisplayVM.Key does not match.
				return Items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
			}
		}
	}
}
