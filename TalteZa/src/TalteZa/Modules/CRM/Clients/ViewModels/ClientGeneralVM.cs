/*
 * Backs the general tab of a client card: each editable property reads from the shared Client
 * Model and writes back through base.SetValue, passing the new value and a getter/setter pair for
 * the model field. The UI attributes arrange the properties into seven ordered groups, and the
 * paired *CanRead and CanWrite members decide what the form shows and lets the user edit. Name
 * fields come from a nested identity view model whose class follows the client's type and is
 * swapped when that type changes. Two user-field child view models are built lazily on first
 * access and registered as children of this view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ELMEVEX;
using ELMEVEX.Utils;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.Clients.ViewModels
{
	using UI = FenraNix.UI.Annotations;

	public class ClientGeneralVM : LogicEntityGeneralElementVM<Client>
	{
		/// <summary>
		/// Lazily created child view models for the client's custom fields and for its consent
		/// fields. The Identity getter keeps _identity and replaces it whenever the client type no
		/// longer matches its class.
		/// </summary>
		UserFields.UserFieldsVM _userFields;
		UserFields.UserFieldsVM _rodoAggrementVM;
		ClientIdentityViewModelBase _identity;

		/// <summary>
		/// Held only in this view model and never written to the Model, so it is not persisted with
		/// the client.
		/// </summary>
		string _map;

		#region Metody Stworzone Automatycznie

		string GetCodeValue()
		{
			return this.Model.Code;
		}
		void SetCodeValue(string v)
		{
			this.Model.Code = v;
		}
		string GetStreetValue()
		{
			return this.Model.AddressStreet;
		}
		void SetStreetValue(string v)
		{
			this.Model.AddressStreet = v;
		}
		Modules.UserFields.UserFieldsVM CreateUserFieldsVM()
		{
			return Modules.UserFields.UserFieldsVM.Create<Client>(this.Model, null);
		}
		Modules.UserFields.UserFieldsVM CreateRodoAggrementVM()
		{
			return Modules.UserFields.UserFieldsVM.Create<RodoAgreement>(this.Model.RodoAgreement, new Modules.UserFields.UserFieldsOptions
			{
				CanWrite = () => false,
				CustomFieldDefinitions = () => (UnitOfWork.Instance.UserFieldDefinitionRepository.List(TypDanychRekordu.Klient_Rodo), null)
			});
		}

		#endregion

		#region Constructors

		public ClientGeneralVM()
		{
		}

		#endregion

		#region Permissions

		/// <summary>
		/// Editing needs all four conditions together: the record is not blocked, the app is
		/// online, client editing is enabled in settings, and the user holds the client-card edit
		/// permission. If any one fails, the form is read-only.
		/// </summary>
		public bool CanWrite
		{
			get { return !this.IsRecordBlocked && AppContext.IsOnline && Data.Settings.SettingsManager.Current.EnableClientsEdition && VendoPermissionManager.HasPermission(UprawnienieTyp.P1153_EdycjaKartyKlienta); }
		}

		#endregion

		#region Groups

		[UI.UILayout(0)]
		public string GroupBasic
		{
			get { return Names.Basic; }
		}

		[UI.UILayout(1)]
		public string GroupContact
		{
			get { return Names.Contact; }
		}

		[UI.UILayout(2)]
		[UI.UIRelatedCommands("Navigate", "ShowMap", "GetGpsLocalization")]
		public string GroupAddress
		{
			get { return Names.Address; }
		}

		[UI.UILayout(3)]
		public string GroupSale
		{
			get { return Names.Sale; }
		}

		/// <summary>
		/// The sale group is visible only to users who hold the transactional-sections permission.
		/// </summary>
		public bool GroupSaleCanRead
		{
			get { return VendoPermissionManager.HasPermission(UprawnienieTyp.P1011_WidziSekcieTransakcyjne); }
		}

		[UI.UILayout(4)]
		public string GroupUserFields
		{
			get { return "Parametry"; }
		}

		[UI.UILayout(5)]
		public string GroupRodoAggrement
		{
			get { return "Zgody Rodo"; }
		}

		/// <summary>
		/// The consent group is shown only when the client has a RodoAgreement object, since the
		/// RodoAggrement child is built from it.
		/// </summary>
		public bool GroupRodoAggrementCanRead
		{
			get { return (Model.RodoAgreement != null); }
		}

		[UI.UILayout(6)]
		public string GroupOther
		{
			get { return Names.OtherData; }
		}

		#endregion

		#region Basic

		[UI.UIGroup(nameof(GroupBasic))]
		[UI.UILayout(0)]
		[Required]
		public string Code
		{
			get { return Model.Code; }
			// The value is trimmed before it is compared and stored, so input with only spaces
			// around it counts as the same code. A null value stays null.
			set { base.SetValue(nameof(Code), GetCodeValue, v => SetCodeValue(v), value?.Trim()); }
		}

		/// <summary>
		/// Edits to the code field also depend on a separate permission.
		/// </summary>
		public bool CodeCanWrite
		{
			get { return VendoPermissionManager.HasPermission(UprawnienieTyp.P1271_KodKlientaEdycja); }
		}

		[UI.UIGroup(nameof(GroupBasic))]
		[UI.UILayout(1)]
		[UI.UILabel(Show = false)]
		public ClientIdentityViewModelBase Identity
		{
			// The identity view model is rebuilt from the current Model.ETyp each time this getter
			// runs. For example, if the client type changes from KlientOsoba to Firma, the person
			// view model is detached and a company view model is created and attached. If ETyp is
			// null, any existing child is detached and the getter returns null.
			get
			{
				var status = Model.ETyp;
				if (_identity != null)
				{
					// GetIdentityStatus maps the child's class back to a type. A mismatch means
					// the client type has changed since the child was created.
					if (_identity.GetIdentityStatus() != status)
					{
						base.SetChild(_identity, false);
						_identity = null;
					}
				}

				if (_identity == null && status != null)
				{
					// GetIdentityType maps every KlientTyp value to a concrete class, and any
					// value without its own case falls back to the company view model.
					_identity = (ClientIdentityViewModelBase)Activator.CreateInstance(ClientIdentityViewModelBase.GetIdentityType(status.Value));

					if (_identity != null)
					{
						base.SetChild(_identity, true);
					}
				}

				return _identity;
			}
		}

		#endregion

		#region Contact

		[UI.UIGroup(nameof(GroupContact))]
		[UI.UILayout(Row = 0)]
		[UI.UILabel(LinkCommandName = "ShowPhoneNumbers")]
		[UI.UIRelatedCommands("SendSms", "Call")]
		public string PhoneNumber
		{
			get { return Model.PhoneNumber; }
		}

		[UI.UIGroup(nameof(GroupContact))]
		[UI.UILayout(Row = 1)]
		[UI.UILabel(LinkCommandName = "ShowEmailAddresses")]
		[UI.UIRelatedCommands("SendEmail")]
		public string EmailAddress
		{
			get { return Model.EmailAddress; }
		}

		[UI.UIGroup(nameof(GroupContact))]
		[UI.UILayout(Row = 2)]
		public string WebsiteAddress
		{
			get { return Model.WebsiteAddress; }
			set { base.SetValue(nameof(WebsiteAddress), () => Model.WebsiteAddress, v => Model.WebsiteAddress = v, value); }
		}
		#endregion

		#region Adress

		/// <summary>
		/// An address counts as present only when City holds non-whitespace text. Street and the
		/// other fields are not checked.
		/// </summary>
		[UI.UIBrowsable(false)]
		public bool HasAddress
		{
			get { return !string.IsNullOrWhiteSpace(City); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 0, Column = 0, ColumnSpan = 2)]
		public string Street
		{
			get { return Model.AddressStreet; }
			// As with Code, the street is trimmed before SetValue compares it with the model
			// value.
			set { base.SetValue(nameof(Street), GetStreetValue, v => SetStreetValue(v), value?.Trim()); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 0, Column = 2, ColumnSize = 3)]
		public string BuildingNumber
		{
			get { return Model.AddressBuildingNumber; }
			set { base.SetValue(nameof(BuildingNumber), () => Model.AddressBuildingNumber, v => Model.AddressBuildingNumber = v, value); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 0, Column = 3, ColumnSize = 3)]
		public string ApartmentNumber
		{
			get { return Model.AddressApartmentNumber; }
			set { base.SetValue(nameof(ApartmentNumber), () => Model.AddressApartmentNumber, v => Model.AddressApartmentNumber = v, value); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 1, Column = 0, ColumnSize = 3)]
		public string ZipOrPostalCode
		{
			get { return Model.AddressZipOrPostalCode; }
			set { base.SetValue(nameof(ZipOrPostalCode), () => Model.AddressZipOrPostalCode, v => Model.AddressZipOrPostalCode = v, value); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 1, Column = 1, ColumnSize = 5)]
		public string City
		{
			get { return Model.AddressCity; }
			set { base.SetValue(nameof(City), () => Model.AddressCity, v => Model.AddressCity = v, value); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 1, Column = 2, ColumnSize = 3)]
		[UIVendoDictionary(DbDictionaryType.StateOrProvince)]
		public int StateOrProvinceId
		{
			get { return Model.AddressStateOrProvinceId; }
			set { base.SetValue(nameof(StateOrProvinceId), () => Model.AddressStateOrProvinceId, v => Model.AddressStateOrProvinceId = v, value); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 1, Column = 3, ColumnSpan = 2)]
		[UIVendoDictionary(DbDictionaryType.Country)]
		public int CountryId
		{
			get { return Model.AddressCountryId; }
			set { base.SetValue(nameof(CountryId), () => Model.AddressCountryId, v => Model.AddressCountryId = v, value); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILabel(Show = false)]
		[UI.UIMap]
		public string Map
		{
			// Setting the value raises change notification through SetValue, which lets MapCanRead
			// show the map once the value is filled.
			get { return _map; }
			set { this.SetValue(ref _map, value); }
		}

		/// <summary>
		/// Hides the map editor while Map is null or empty.
		/// </summary>
		[UI.UIBrowsable(false)]
		public bool MapCanRead
		{
			get { return !string.IsNullOrEmpty(this.Map); }
		}

		[UI.UIGroup(nameof(GroupAddress))]
		[UI.UILayout(Row = 2, Column = 0, ColumnSpan = 4)]
		public string Nip
		{
			get { return Model.Nip; }
			set { base.SetValue(nameof(Nip), () => Model.Nip, v => Model.Nip = v, value); }
		}

		public Device.AddressData GetAddressData()
		{
			return Model.GetAddressData();
		}
		#endregion

		#region Sale

		/// <summary>
		/// Currency formatting is fixed here at two decimal places with the unit PLN, and payment
		/// period uses the unit DNI. It does not depend on the client.
		/// </summary>
		public int CurrencyDecimalPlaces
		{
			get { return 2; }
		}

		public string CurrencyUnit
		{
			get { return "PLN"; }
		}

		public string DayUnit
		{
			get { return "DNI"; }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(0, 0)]
		[UIVendoDictionary(DbDictionaryType.ClientPriceGroup)]
		public int PriceGroupId
		{
			get { return Model.PriceGroupId; }
			set { base.SetValue(nameof(PriceGroupId), () => Model.PriceGroupId, v => Model.PriceGroupId = v, value); }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(0, 1)]
		[UIVendoDictionary(DbDictionaryType.PaymentForm)]
		public int PaymentFormId
		{
			get { return Model.PaymentFormId; }
			set { base.SetValue(nameof(PaymentFormId), () => Model.PaymentFormId, v => Model.PaymentFormId = v, value); }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(1, 0)]
		[UI.UINumeric(UnitProperty = nameof(DayUnit))]
		public int PaymentPeriod
		{
			get { return Model.PaymentPeriod; }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(1, 1)]
		[UI.UILabel(LinkCommandName = "ShowLiabilitiesList")]
		[UI.UINumeric(UnitProperty = nameof(CurrencyUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal Liabilities
		{
			get { return Model.Liabilities; }
		}

		/// <summary>
		/// Liabilities and LiabilitiesPlaceholder share layout cell (1, 1) and test the same
		/// permission with opposite results, so only one of them is readable at a time. Users
		/// without the permission see dashes in place of the amount.
		/// </summary>
		public bool LiabilitiesCanRead
		{
			get { return VendoPermissionManager.HasPermission(UprawnienieTyp.P1246_WystawianieDokumentowZZadluzeniemKlienta); }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(1, 1)]
		[UI.UIString(HorizontalAlignment = UI.UIStringAlignment.Right)]
		[System.ComponentModel.DisplayName("Zadłużenie")]
		public string LiabilitiesPlaceholder
		{
			get { return "-------------"; }
		}

		public bool LiabilitiesPlaceholderCanRead
		{
			get { return !VendoPermissionManager.HasPermission(UprawnienieTyp.P1246_WystawianieDokumentowZZadluzeniemKlienta); }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(2, 0)]
		[UI.UINumeric(UnitProperty = nameof(CurrencyUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal Discount
		{
			// A missing discount is shown as zero. CreditLimit below handles a missing value the
			// same way.
			get { return Model.Discount ?? decimal.Zero; }
		}

		[UI.UIGroup(nameof(GroupSale))]
		[UI.UILayout(2, 1)]
		[UI.UINumeric(UnitProperty = nameof(CurrencyUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
		public decimal CreditLimit
		{
			get { return Model.CreditLimit ?? decimal.Zero; }
		}
		#endregion

		#region Userfields

		[UI.UIGroup(nameof(GroupUserFields))]
		[UI.UILayout]
		[UI.UILabel(Show = false)]
		public UserFields.UserFieldsVM Userfields
		{
			get
			{
				// The child is created once from the client model with default options and then
				// reused on later reads.
				return base.GetOrCreateChild(ref _userFields, () => UserFields.UserFieldsVM.Create(this.Model, null));
			}
		}

		#endregion

		#region RodoAggrement

		[UI.UIGroup(nameof(GroupRodoAggrement))]
		[UI.UILayout]
		[UI.UILabel(Show = false)]
		public UserFields.UserFieldsVM RodoAggrement
		{
			get
			{
				// The consent fields are read-only because CanWrite always returns false. Their
				// field definitions come from the repository list for the Klient_Rodo record type,
				// not from the client's own definitions.
				return base.GetOrCreateChild(ref _rodoAggrementVM, () => UserFields.UserFieldsVM.Create(this.Model.RodoAgreement, new UserFields.UserFieldsOptions
				{
					CanWrite = () => false,
					CustomFieldDefinitions = () => (UnitOfWork.Instance.UserFieldDefinitionRepository.List(TypDanychRekordu.Klient_Rodo), null)
				}));
			}

		}

		#endregion

		#region Other

		[UI.UIGroup(nameof(GroupOther))]
		[UI.UILayout(0)]
		[UIVendoDictionary(DbDictionaryType.Employee)]
		public int? EmployeeAttendantId
		{
			get { return Model.EmployeeAttendantId; }
			// Clearing the selection passes null, which GetValueOrDefault turns into 0 before it
			// is stored on the model.
			set { base.SetValue(nameof(EmployeeAttendantId), () => Model.EmployeeAttendantId, v => Model.EmployeeAttendantId = v.GetValueOrDefault(), value); }
		}

		[UI.UIGroup(nameof(GroupOther))]
		[UI.UILayout(1)]
		[UI.UIString(UI.UIStringType.MultiLine)]
		public string Description
		{
			get { return Model.Description; }
			set { base.SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value); }
		}

		#endregion

		#region ClientIdentityViewModelBase class

		/// <summary>
		/// Base class for the nested identity view models. Each subclass edits its own name fields
		/// on the same Client model.
		/// </summary>
		public class ClientIdentityViewModelBase : LogicEntityElementVM<Client>
		{
			public ClientIdentityViewModelBase()
			{
			}

			/// <summary>
			/// Works from the runtime class. Only the person and farmer subclasses have their own
			/// result, and any other instance, including the base class itself, reports Firma.
			/// </summary>
			public KlientTyp GetIdentityStatus()
			{
				if (this is ClientAsPersonIdentityViewModel)
				{
					return KlientTyp.KlientOsoba;
				}
				else if (this is ClientAsFarmerIdentityViewModel)
				{
					return KlientTyp.KlientRolnik;
				}
				else
				{
					return KlientTyp.Firma;
				}
			}

			/// <summary>
			/// Returns the class that the Identity getter instantiates with
			/// Activator.CreateInstance, so each class listed here needs a public parameterless
			/// constructor.
			/// </summary>
			public static Type GetIdentityType(KlientTyp status)
			{
				switch (status)
				{
					case KlientTyp.KlientOsoba:
						return typeof(ClientAsPersonIdentityViewModel);
					case KlientTyp.KlientRolnik:
						return typeof(ClientAsFarmerIdentityViewModel);
					default:
						return typeof(ClientAsCompanyIdentityViewModel);
				}
			}
		}

		#endregion

		#region ClientAsCompanyIdentityViewModel class

		public sealed class ClientAsCompanyIdentityViewModel : ClientIdentityViewModelBase
		{
			#region Name

			[Required]
			[UI.UIString(UI.UIStringType.MultiLine, 3, 3)]
			public string Name
			{
				get { return Model.Name; }
				// The company name is trimmed before it is stored, as with the other required name
				// fields.
				set { base.SetValue(nameof(Name), GetNameValue, v => SetNameValue(v), value?.Trim()); }
			}
			string GetNameValue()
			{
				return this.Model.Name;
			}
			void SetNameValue(string v)
			{
				this.Model.Name = v;
			}
			#endregion

			/// <summary>
			/// Falls back to an empty string when no name is set.
			/// </summary>
			public override string ToString()
			{
				return Name ?? string.Empty;
			}
		}

		#endregion

		#region ClientAsFarmerIdentityViewModel class

		/// <summary>
		/// Farmer identity: the surname and forename share row 0, the document number and issue
		/// date share row 1, and the issuer spans row 2.
		/// </summary>
		public sealed class ClientAsFarmerIdentityViewModel : ClientIdentityViewModelBase
		{
			#region Forename

			[Required]
			[UI.UILayout(Row = 0, Column = 1)]
			public string Forename
			{
				get { return Model.Forename; }
				set { base.SetValue(nameof(Forename), GetForenameValue, v => SetForenameValue(v), value?.Trim()); }
			}
			string GetForenameValue()
			{
				return this.Model.Forename;
			}
			void SetForenameValue(string v)
			{
				this.Model.Forename = v;
			}
			#endregion

			#region Surname

			[Required]
			[UI.UILayout(Row = 0, Column = 0)]
			public string Surname
			{
				get { return Model.Surname; }
				set { base.SetValue(nameof(Surname), GetSurnameValue, v => SetSurnameValue(v), value?.Trim()); }
			}
			string GetSurnameValue()
			{
				return this.Model.Surname;
			}
			void SetSurnameValue(string v)
			{
				this.Model.Surname = v;
			}
			#endregion

			#region IdentityDocumentNumber

			[UI.UILayout(Row = 1, Column = 0)]
			public string IdentityDocumentNumber
			{
				get { return Model.IdentityDocumentNumber; }
				set { base.SetValue(nameof(IdentityDocumentNumber), () => Model.IdentityDocumentNumber, v => Model.IdentityDocumentNumber = v, value); }
			}

			#endregion

			#region IdentityDocumentIssuer

			[UI.UILayout(Row = 2, Column = 0, ColumnSpan = 2)]
			public string IdentityDocumentIssuer
			{
				get { return Model.IdentityDocumentIssuer; }
				set { base.SetValue(nameof(IdentityDocumentIssuer), () => Model.IdentityDocumentIssuer, v => Model.IdentityDocumentIssuer = v, value); }
			}

			#endregion

			#region IdentityDocumentIssueDate

			[UI.UILayout(Row = 1, Column = 1)]
			public DateTime IdentityDocumentIssueDate
			{
				// A missing issue date is shown as the current date and time. The model keeps null
				// until the user sets a value through this property.
				get { return Model.IdentityDocumentIssueDate ?? DateTime.Now; }
				set { base.SetValue(nameof(IdentityDocumentIssueDate), () => Model.IdentityDocumentIssueDate, v => Model.IdentityDocumentIssueDate = v, value); }
			}

			#endregion

			/// <summary>
			/// Produces "Surname Forename" joined with a single space. The person class below
			/// builds its text the same way.
			/// </summary>
			public override string ToString()
			{
				return DataHelper.JoinWithoutNullOrEmpty(" ", this.Surname, this.Forename) ?? string.Empty;
			}
		}

		#endregion

		#region ClientAsPersonIdentityViewModel class

		/// <summary>
		/// Person identity with only the required surname and forename, stacked in rows 0 and 1.
		/// </summary>
		public sealed class ClientAsPersonIdentityViewModel : ClientIdentityViewModelBase
		{
			#region Surname

			[Required]
			[UI.UILayout(Row = 0)]
			public string Surname
			{
				get { return Model.Surname; }
				set { base.SetValue(nameof(Surname), GetSurnameValue, v => SetSurnameValue(v), value?.Trim()); }
			}
			string GetSurnameValue()
			{
				return this.Model.Surname;
			}
			void SetSurnameValue(string v)
			{
				this.Model.Surname = v;
			}
			#endregion

			#region Forename

			[Required]
			[UI.UILayout(Row = 1)]
			public string Forename
			{
				get { return Model.Forename; }
				set { base.SetValue(nameof(Forename), GetForenameValue, v => SetForenameValue(v), value?.Trim()); }
			}
			string GetForenameValue()
			{
				return this.Model.Forename;
			}
			void SetForenameValue(string v)
			{
				this.Model.Forename = v;
			}
			#endregion

			public override string ToString()
			{
				return DataHelper.JoinWithoutNullOrEmpty(" ", this.Surname, this.Forename) ?? string.Empty;
			}
		}

		#endregion
	}
}
