/*
 * Backs the general and values panels of a document. Each field pairs a value property with
 * CanRead, CanWrite and label-name properties; the value property reads Model or writes through
 * SetValue. The companion properties combine the per-kind FieldsStateHelper rules, the
 * record-level CanWrite and VendoPermissionManager permissions for the document's kind. Lookups
 * for currency, kind, statuses, realization kinds, warehouses and user fields are built on first
 * use and kept for the life of the instance. Choosing a buyer or receiver client cascades into the
 * document's payment data, and choosing a cash-like payment form resets the payment date.
 */
namespace TalteZa.Modules.Documents.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Data;
	using Data.Helpers;
	using Entities;
	using Logic;
	using UI.Attributes;
	using Resources;
	using UI.Lists;
	using UserFields;
	using ELMEVEX;
	using ELMEVEX.UI.Attributes;
	using UI.ViewModels;
	using Vendo.API.DTO;
	using Vendo.API.DTO.Pracownicy.Uprawnienia;

	public class DocumentGeneralVM : LogicEntityGeneralElementVM<Document>
	{
		/// <summary>
		/// These are lazily filled caches that nothing in this class clears. A later change of
		/// KindId, EKindId or CurrencyId leaves the cached lists and lookups as they were.
		/// </summary>
		private IList<IDictionaryItem> _realizationDocumentDataSource;
		private IList<IDictionaryItem> _statuses;
		private FieldStatesHelper m_fieldsStateHelper;
		private UserFieldsVM _userFields;
		private ICurrency _currency;
		private IDocumentKind _kind;
		private IList<Warehouse> _warehouses;
		private IList<Warehouse> _warehouses2;

		/// <summary>
		/// Gets if current document can be edited.
		/// </summary>
		public bool CanWrite => !IsRecordBlocked && Document.CanWrite(Model);

		/// <summary>
		/// Depends on a DocumentVM being reachable through GetParent.
		/// </summary>
		public bool IsNotDraft => !GetParent<DocumentVM>().IsDraft;

		public bool IsOffer => Model.EKindId == EDocumentKind.Offer;

		/// <summary>
		/// Gets decimal places used for currency values.
		/// </summary>
		public int CurrencyDecimalPlaces => 2;

		/// <summary>
		/// Gets currency depending on <see cref="Document.CurrencyId"/>.
		/// </summary>
		public ICurrency Currency => _currency ?? (_currency = DbDictionaries.GetCurrency(Model.CurrencyId));

		/// <summary>
		/// Gets currency's code.
		/// </summary>
		public string CurrencyCode => Currency.Code;

		/// <summary>
		/// Resolved once from KindId. RealizationDocumentKindIdCanRead tolerates a null kind, while
		/// RealizationDocumentDataSource and SetBuyerClient dereference it directly.
		/// </summary>
		public IDocumentKind Kind => _kind ?? (_kind = DbDictionaries.GetDocumentKind(Model.KindId));

		/// <summary>
		/// Chosen per document kind and cached. Every IsVisible, IsReadonly and *Name lookup in
		/// this class goes through it.
		/// </summary>
		public FieldStatesHelper FieldsStateHelper => m_fieldsStateHelper ?? (m_fieldsStateHelper = DocumentFieldStatesHelper.GetHelperForKind(this));

		/// <summary>
		/// Gets "Basic" group's name.
		/// </summary>
		[UILayout(1)]
		public string GroupBasic => Names.Basic;

		/// <summary>
		/// Gets "Values" group's name;
		/// </summary>
		[UILayout(2)]
		public string GroupValues => Names.Values;

		/// <summary>
		/// Gets, if current user has any permissions to read 'Values' group's elements.
		/// </summary>
		public bool GroupValuesCanRead => NetValueCanRead || GrossValueCanRead || VatValueCanRead;

		/// <summary>
		/// Gets, if current user has any permission to write into 'Values' group's elements.
		/// </summary>
		public bool GroupValuesCanWrite => false;

		#region Basic

		#region Row 0

		#region Col 0

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 0, Column = 0)]
		public string FullNumber => Model.FullNumber;

		/// <summary>
		/// A null Id makes Model.Id &gt; 0 false, so a new document with an empty FullNumber hides
		/// the field. Once it has a positive Id or a number, visibility alone decides.
		/// </summary>
		public bool FullNumberCanRead => IsVisible(nameof(FullNumber)) && (Model.Id > 0 || !string.IsNullOrEmpty(Model.FullNumber));

		#endregion

		#region Col 1

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 0, Column = 1)]
		[UILabel(TextProperty = nameof(Date3Name))]
		[UIDateTime(UIDateTimeType.ShortDate)]
		public DateTime? Date3 => Model.Date3;

		/// <summary>
		/// Shown only for a saved document while the app is online. A null Date3 still passes the
		/// last test, because null compared with DateTime.MinValue is not equal.
		/// </summary>
		public bool Date3CanRead => IsVisible(nameof(Date3))
		                            && Model.Id > 0 && TalteZa.AppContext.IsOnline
		                            && Model.Date3 != DateTime.MinValue;

		/// <summary>
		/// Date3 has no setter, and this flag stays false.
		/// </summary>
		public bool Date3CanWrite => false;

		public string Date3Name => FieldsStateHelper.DisplayName(nameof(Date3));

		#endregion

		#endregion

		#region Row 1

		#region Col 0

		[UIGroup(nameof(GroupBasic))]
		[UILayout(1, 0)]
		[UILabel(TextProperty = nameof(Date1Name))]
		[UIDateTime(UIDateTimeType.ShortDate)]
		public DateTime Date1
		{
			get => Model.Date1;
			set =>
				SetValue(nameof(Date1),
					() => Model.Date1,
					v => Model.Date1 = v,
					value);
		}

		public bool Date1CanRead => IsVisible(nameof(Date1));

		/// <summary>
		/// Requires the field to be editable (see IsReadonly), a global permission and a permission
		/// scoped to the document's KindId. Date2CanWrite uses the same two permissions.
		/// </summary>
		public bool Date1CanWrite => !IsReadonly(nameof(Date1))
		                             && VendoPermissionManager.HasPermission(UprawnienieTyp.Date1TransformReleaseWindowWritable)
		                             && VendoPermissionManager.HasPermission(UprawnienieTyp.Date2DocumentByDocumentKindWritable, Model.KindId);

		public string Date1Name => FieldsStateHelper.DisplayName(nameof(Date1));

		#endregion

		#region Col 1

		[UIGroup(nameof(GroupBasic))]
		[UILayout(1, 1)]
		[UILabel(TextProperty = nameof(Date2Name))]
		[UIDateTime(UIDateTimeType.ShortDate)]
		public DateTime Date2
		{
			get => Model.Date2;
			set =>
				SetValue(nameof(Date2),
					() => Model.Date2,
					v => Model.Date2 = v,
					value);
		}

		public bool Date2CanRead => IsVisible(nameof(Date2));

		public bool Date2CanWrite => !IsReadonly(nameof(Date2))
		                             && VendoPermissionManager.HasPermission(UprawnienieTyp.Date1TransformReleaseWindowWritable)
		                             && VendoPermissionManager.HasPermission(UprawnienieTyp.Date2DocumentByDocumentKindWritable, Model.KindId);

		public string Date2Name => FieldsStateHelper.DisplayName(nameof(Date2));

		#endregion

		#endregion

		#region Row 2

		#region Col 0

		[UIGroup(nameof(GroupBasic))]
		[UILayout(2, 0, ColumnSpan = 2)]
		[UILabel(LinkProperty = nameof(BuyerClientLink), TextProperty = nameof(BuyerClientName))]
		[UIBuyerClientList()]
		public int? BuyerClient
		{
			get => Model.BuyerClientId;
			set
			{
				// Clearing the client to null stores it but skips SetBuyerClient. SetBuyerClient
				// assigns BuyerClient again with the same id, so this recursion stops only if
				// SetValue returns false for an unchanged value.
				if (SetValue(nameof(BuyerClient),
					() => Model.BuyerClientId,
					v => Model.BuyerClientId = v,
					value) && Model.BuyerClientId.HasValue)
					SetBuyerClient(Model.BuyerClientId.Value);
			}
		}

		public bool BuyerClientCanRead => IsVisible(nameof(BuyerClient));

		/// <summary>
		/// Editable only with the client-patch permission for this document kind;
		/// ReceiverClientCanWrite applies the same permission.
		/// </summary>
		public bool BuyerClientCanWrite => !IsReadonly(nameof(BuyerClient))
		                                   && VendoPermissionManager.HasPermission(UprawnienieTyp.ClientAnyRecordPatchByDocumentKind, Model.KindId);

		public object BuyerClientLink => EntityTypeAndId.Create<Client>(Model.BuyerClientId);

		public string BuyerClientName => FieldsStateHelper.DisplayName(nameof(BuyerClient));

		#endregion

		#endregion

		#region Row 3

		#region Col 0

		[UIGroup(nameof(GroupBasic))]
		[UILayout(3, 0, ColumnSpan = 2)]
		[UILabel(LinkProperty = nameof(ReceiverClientLink), TextProperty = nameof(ReceiverClientName))]
		[UIReceiverClientList()]
		public int? ReceiverClient
		{
			get => Model.ReceiverClientId;
			set
			{
				// Same pattern as BuyerClient: a null id skips SetReceiverClient, which re-enters
				// this setter with the same id.
				if (SetValue(nameof(ReceiverClient),
					() => Model.ReceiverClientId,
					v => Model.ReceiverClientId = v,
					value) && Model.ReceiverClientId.HasValue)
					SetReceiverClient(Model.ReceiverClientId.Value);
			}
		}

		public bool ReceiverClientCanRead => IsVisible(nameof(ReceiverClient));

		public bool ReceiverClientCanWrite => !IsReadonly(nameof(ReceiverClient))
		                                      && VendoPermissionManager.HasPermission(UprawnienieTyp.ClientAnyRecordPatchByDocumentKind, Model.KindId);

		public object ReceiverClientLink => EntityTypeAndId.Create<Client>(Model.ReceiverClientId);

		public string ReceiverClientName => FieldsStateHelper.DisplayName(nameof(ReceiverClient));

		#endregion

		#endregion

		#region Row 4

		#region Col 0

		[UIGroup(nameof(GroupBasic))]
		[UILayout(4, 0)]
		[UIDictionary(nameof(StatusDataSource), DisplayMember = nameof(IDictionaryItem.Name), ValueMember = nameof(IDictionaryItem.Id))]
		[UILabel(LinkProperty = nameof(StatusLink))]
		public int? StatusId
		{
			get => Model.StatusId;
			set => SetValue("Status",
				() => Model.StatusId,
				v => Model.StatusId = v,
				value);
		}

		public bool StatusIdCanRead => IsVisible(nameof(StatusId));

		/// <summary>
		/// Unlike the other fields, this checks the parent DocumentVM's CanWrite and allows editing
		/// only while TalteZa.AppContext.IsOnline is false.
		/// </summary>
		public bool StatusIdCanWrite => !IsReadonly(nameof(StatusId)) && GetParent<DocumentVM>().CanWrite && !TalteZa.AppContext.IsOnline;

		/// <summary>
		/// Statuses for document records of this kind, sorted by Lp ascending and cached after the
		/// first query.
		/// </summary>
		[UIBrowsable(false)]
		public IList<IDictionaryItem> StatusDataSource => _statuses
		                                                 ?? (_statuses = (from s in DbDictionaries.GetStatuses(TypDanychRekordu.Dokument, Model.KindId)
		                                                                  orderby s.Lp
		                                                                  select s).Cast<IDictionaryItem>().ToList());

		/// <summary>
		/// A document without an Id links with ObjectId 0.
		/// </summary>
		[UIBrowsable(false)]
		public object StatusLink => new ObjectStatus { ObjectDataType = Model.GetDataType(), ObjectId = Model.Id.GetValueOrDefault() };

		#endregion

		#region Col 1

		[UIGroup(nameof(GroupBasic))]
		[UILayout(4, 1)]
		[UIDateTime(UIDateTimeType.ShortDate)]
		public DateTime PaymentDate
		{
			get => Model.PaymentDate;
			set => SetValue(nameof(PaymentDate),
				() => Model.PaymentDate,
				v => Model.PaymentDate = v,
				value);
		}

		public bool PaymentDateCanRead => IsVisible(nameof(PaymentDate));

		/// <summary>
		/// Editable when the field rules allow it and the payment-date permission is held for this
		/// kind.
		/// </summary>
		public bool PaymentDateCanWrite => !IsReadonly(nameof(PaymentDate))
		                                   && VendoPermissionManager.HasPermission(UprawnienieTyp.PaymentDateWritable, Model.KindId);

		#endregion

		#endregion

		#region Row 5

		#region Col 0

		[UILayout(5, 0)]
		[UIGroup(nameof(GroupBasic))]
		[UIVendoDictionary(DbDictionaryType.DocumentPriceGroup, false, SupportsDbDictionarySearchFilter.FromDbType)]
		public int PriceGroupId
		{
			get => Model.PriceGroupId;
			set => SetValue(nameof(PriceGroupId),
				() => Model.PriceGroupId,
				v => Model.PriceGroupId = v,
				value);
		}

		public bool PriceGroupIdCanRead => IsVisible(nameof(PriceGroupId));

		/// <summary>
		/// Constant false, independent of the record state and of permissions.
		/// </summary>
		public bool PriceGroupIdCanWrite => false;

		#endregion

		#region Col 1

		[UILayout(5, 1)]
		[UIGroup(nameof(GroupBasic))]
		[UIVendoDictionary(DbDictionaryType.PaymentForm, false, SupportsDbDictionarySearchFilter.FromDbType)]
		public int PaymentFormId
		{
			get => Model.PaymentFormId;
			set
			{
				// The form is looked up only when SetValue returns true. If it is found and
				// IsLikeCash is set, PaymentDate is set to DateTime.Now, time of day included,
				// through its own property. An unknown form id yields null and leaves the date
				// unchanged.
				if (SetValue(nameof(PaymentFormId),
					() => Model.PaymentFormId,
					v => Model.PaymentFormId = v,
					value))
					if (DbDictionaries.GetPaymentForm(Model.PaymentFormId)?.IsLikeCash ?? false)
						PaymentDate = DateTime.Now;
			}
		}

		public bool PaymentFormIdCanRead => IsVisible(nameof(PaymentFormId));

		public bool PaymentFormIdCanWrite => !IsReadonly(nameof(PaymentFormId))
		                                     && VendoPermissionManager.HasPermission(UprawnienieTyp.PaymentFormByDocumentKindWritable, Model.KindId);

		#endregion

		#endregion

		#region Row 6

		[UIGroup(nameof(GroupBasic))]
		[UILayout(Row = 6, ColumnSpan = 2)]
		[UIDictionary(nameof(RealizationDocumentDataSource), DisplayMember = nameof(IDictionaryItem.Name), ValueMember = nameof(IDictionaryItem.Id))]
		public int? RealizationDocumentKindId
		{
			get => Model.RealizationDocumentKindId;
			set
			{
				SetValue(nameof(RealizationDocumentKindId),
					() => Model.RealizationDocumentKindId,
					v => Model.RealizationDocumentKindId = v,
					value);
			}
		}

		/// <summary>
		/// Visible only for kinds whose IsRealizable is true; a kind that cannot be found counts as
		/// not realizable.
		/// </summary>
		public bool RealizationDocumentKindIdCanRead => IsVisible(nameof(RealizationDocumentKindId)) && (Kind?.IsRealizable ?? false);

		[UIBrowsable(false)]
		public IList<IDictionaryItem> RealizationDocumentDataSource
		{
			get
			{
				if (_realizationDocumentDataSource == null)
				{
					// Keeps only the document kinds whose ids are in Kind.RealizationBy, in the
					// dictionary's order; RealizationBy {3, 7} leaves kinds 3 and 7. The hash set
					// makes each membership test constant time.
					var realizationBy = Kind.RealizationBy.ToHashSet();
					_realizationDocumentDataSource = (from d in DbDictionaries.GetDocumentKinds()
					                                  where realizationBy.Contains(d.Id)
					                                  select d)
					                                 .Cast<IDictionaryItem>()
					                                 .ToList();
				}

				return _realizationDocumentDataSource;
			}
		}

		#endregion

		/// <summary>
		/// User fields are built from Model once and then reused.
		/// </summary>
		[UIGroup(nameof(GroupBasic))]
		[UILayout(7, 0, ColumnSpan = 2)]
		[UILabel(Show = false)]
		public UserFieldsVM Userfields => _userFields ?? (_userFields = UserFieldsVM.Create(Model));

		#region Skip Row 8

		[UIGroup(nameof(GroupBasic))]
		[UILayout(8, ColumnSpan = 2)]
		[UIString(UIStringType.Multiline)]
		public string Description
		{
			get => Model.Description;
			set => SetValue(nameof(Description),
				() => Model.Description,
				v => Model.Description = v,
				value);
		}

		public bool DescriptionCanRead => IsVisible(nameof(Description));

		#endregion

		#region Skip Row 9

		[UIGroup(nameof(GroupBasic))]
		[UILayout(9, ColumnSpan = 2)]
		[UILabel(TextProperty = nameof(WarehouseName))]
		[UIDictionary(nameof(Warehouses), AllowNull = true, ValueMember = nameof(TalteZa.Entities.Warehouse.Id), DisplayMember = nameof(Warehouse.Name))]
		public int WarehouseId
		{
			get => Model.WarehouseId;
			set => SetValue(nameof(WarehouseId),
				() => Model.WarehouseId,
				v => Model.WarehouseId = v,
				value);
		}

		/// <summary>
		/// Source warehouses are chosen by EKindId and cached on first read.
		/// </summary>
		[UIBrowsable(false)]
		public IList<Warehouse> Warehouses => _warehouses ?? (_warehouses = DocumentHelper.GetSourceWarehouses(Model.EKindId));

		public bool WarehouseIdCanRead => IsVisible(nameof(WarehouseId));

		/// <summary>
		/// A warehouse can be picked only while Model.IsCreated() is false and the field rules
		/// allow writing. Warehouse2IdCanWrite follows the same rule.
		/// </summary>
		public bool WarehouseIdCanWrite => !Model.IsCreated() && !IsReadonly(nameof(WarehouseId));

		public string WarehouseName => FieldsStateHelper.DisplayName(nameof(WarehouseId));

		#endregion

		#region Skip Row 10

		[UIGroup(nameof(GroupBasic))]
		[UILayout(10, ColumnSpan = 2)]
		[UILabel(TextProperty = nameof(Warehouse2Name))]
		[UIDictionary(nameof(Warehouses2), AllowNull = true, ValueMember = nameof(TalteZa.Entities.Warehouse.Id), DisplayMember = nameof(Warehouse.Name))]
		public int? Warehouse2Id
		{
			get => Model.Warehouse2Id;
			set => SetValue(nameof(Warehouse2Id),
				() => Model.Warehouse2Id,
				v => Model.Warehouse2Id = v,
				value);
		}

		/// <summary>
		/// Destination warehouses for Warehouse2 are chosen by EKindId and cached on first read.
		/// </summary>
		[UIBrowsable(false)]
		public IList<Warehouse> Warehouses2 => _warehouses2 ?? (_warehouses2 = DocumentHelper.GetDestinationWarehouses(Model.EKindId));

		public bool Warehouse2IdCanRead => IsVisible(nameof(Warehouse2Id));

		public bool Warehouse2IdCanWrite => !Model.IsCreated() && !IsReadonly(nameof(Warehouse2Id));

		public string Warehouse2Name => FieldsStateHelper.DisplayName(nameof(Warehouse2Id));

		#endregion

		#region Skip Row 11

		/// <summary>
		/// BranchId has no setter, so the branch is only displayed.
		/// </summary>
		[UIGroup(nameof(GroupBasic))]
		[UILayout(11, ColumnSpan = 2)]
		[UIVendoDictionary(DbDictionaryType.Branch, false, SupportsDbDictionarySearchFilter.FromDbType)]
		public int? BranchId => Model.BranchId;

		public bool BranchIdCanRead => IsVisible(nameof(BranchId));

		#endregion

		#endregion

		#region Values

		#region Row 0

		#region Col 0

		/// <summary>
		/// The values are read-only copies of the model's totals, shown with the document currency
		/// code. Their CanRead flags together decide GroupValuesCanRead.
		/// </summary>
		[UIGroup(nameof(GroupValues))]
		[UILayout(0, 0)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal NetValue => Model.NetValue;

		public bool NetValueCanRead => IsVisible(nameof(NetValue));

		#endregion

		#region Col 1

		[UIGroup(nameof(GroupValues))]
		[UILayout(0, 1)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal VatValue => Model.VatValue;

		public bool VatValueCanRead => IsVisible(nameof(VatValue));

		#endregion

		#endregion

		#region Row 1

		#region Col 0

		[UIGroup(nameof(GroupValues))]
		[UILayout(1, 0)]
		[UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal GrossValue => Model.GrossValue;

		public bool GrossValueCanRead => IsVisible(nameof(GrossValue));

		#endregion

		#endregion

		#endregion

		/// <summary>
		/// Stores the id and lets DocumentHelper.UpdateDocumentPaymentInfo update payment data from
		/// that client, with the flag true here and false for the receiver. It then raises a change
		/// notification after the model has changed. When the kind's Client2BaseOnClient1 is set,
		/// the buyer id is also passed to UIReceiverClientListAttribute.SetClient.
		/// </summary>
		private void SetBuyerClient(int clientId) //czyli contractor
		{
			BuyerClient = clientId;
			DocumentHelper.UpdateDocumentPaymentInfo(Model, clientId, true);
			CallPropertyChanged("");

			if (Kind.Client2BaseOnClient1)
				UIReceiverClientListAttribute.SetClient(BuyerClient);
		}

		/// <summary>
		/// Same as SetBuyerClient but with the flag false, and nothing is passed on to the receiver
		/// list.
		/// </summary>
		private void SetReceiverClient(int clientId)
		{
			ReceiverClient = clientId;
			DocumentHelper.UpdateDocumentPaymentInfo(Model, clientId, false);
			CallPropertyChanged("");
		}

		private bool IsVisible(string property) => FieldsStateHelper.IsVisible(property);

		/// <summary>
		/// A field counts as read-only whenever the whole record cannot be written. Each CanWrite
		/// built on IsReadonly is therefore false for a blocked or non-writable document.
		/// </summary>
		private bool IsReadonly(string property) => !CanWrite || FieldsStateHelper.IsReadonly(property);

		private bool IsObligatory(string property) => FieldsStateHelper.IsObligatory(property);
	}
}
