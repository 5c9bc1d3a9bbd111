/*
 * Backs the general tab of a client card, exposing basic, contact, address, sales, user-field,
 * consent and other data in groups. Most fields bind directly to the Client model. The identity
 * block is a child view model chosen by the client's type: company, farmer or person. It is
 * rebuilt lazily when the type changes. InitializeAsync builds the user-field and consent
 * children, so those groups stay empty and hidden until it has run. GetTypeDescriptor shapes the
 * visible properties per user: without the liabilities permission, the amount is replaced by a
 * masked placeholder.
 */
using Zalledor.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Platform;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Data.Annotations.Validation;
using Allaren.Data.Entities.Core;
using Allaren.Data.Models;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.UI.Controllers;
using Allaren.Modules.UserFields.Data.Repositories;
using Allaren.Modules.UserFields.UI.ViewModels;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    /* Layout
     - GroupBasic
          - 0: Code, Identity
     - GroupContact :  PhoneNumber, EmailAddress, WebsiteAddress
          - 0: PhoneNumber
          - 1: EmailAddress
          - 2: WebsiteAddress
     - GroupAddress :  Street, BuildingNumber, ApartmentNumber,
                       ZipOrPostalCode, City, StateOrProvinceId, CountryId
                       (Map, Nip)
          - 0: Street BuildingNumber ApartmentNumber
          - 1: ZipOrPostalCode City StateOrProvinceId CountryId
          - 2: Nip
     - GroupSale   :  PriceGroupId, PaymentFormId, CreditLimit, Discount, PaymentPeriod, Liabilities
          - 0: PriceGroupId            PaymentFormId
          - 1: PaymentPeriod           Liabilities
          - 2: Discount                CreditLimit
     - GroupUserFields : UserFields
     - GroupRodoAggrement : RodoAggrement
     - GroupOther : EmployeeAttendantId, Description
     */
    [UIController(typeof(ClientGeneralController))]
    public class ClientGeneralVM : LogicEntityGeneralElementVM<Client>, IInitializeAsync, ICustomTypeDescriptorProvider
    {
        #region Nested

        /// <summary>
        /// Common base of the three identity view models. The concrete subclass itself encodes the
        /// client type, so no separate type field is kept.
        /// </summary>
        public class ClientIdentityViewModelBase : LogicEntityElementVM<Client>
        {
            #region Methods

            /// <summary>
            /// Maps the runtime subclass back to a KlientTyp. The person model gives OsobaFizyczna,
            /// the farmer model gives Rolnik, and any other subclass, including the company model,
            /// gives Firma.
            /// </summary>
            public KlientTyp GetIdentityStatus()
            {
                return this is ClientAsPersonIdentityViewModel
                    ? KlientTyp.OsobaFizyczna
                    : this is ClientAsFarmerIdentityViewModel
                        ? KlientTyp.Rolnik
                        : KlientTyp.Firma;
            }
            /// <summary>
            /// Inverse of GetIdentityStatus. Every KlientTyp other than OsobaFizyczna and Rolnik
            /// maps to the company model, so the two methods round-trip only for OsobaFizyczna,
            /// Rolnik and Firma.
            /// </summary>
            public static Type GetIdentityType(KlientTyp status)
            {
                switch (status)
                {
                    case KlientTyp.OsobaFizyczna:
                        return typeof(ClientAsPersonIdentityViewModel);
                    case KlientTyp.Rolnik:
                        return typeof(ClientAsFarmerIdentityViewModel);
                    default:
                        return typeof(ClientAsCompanyIdentityViewModel);
                }
            }

            #endregion
        }
        /// <summary>
        /// Company identity: only the name, which is required and trimmed on write, so " ABC " is
        /// stored as "ABC".
        /// </summary>
        public sealed class ClientAsCompanyIdentityViewModel : ClientIdentityViewModelBase
        {
            #region Properties

            [Required]
            [UIString(UIStringType.Multiline, 3, 12)]
            [DisplayName("Nazwa")]
            public string Name
            {
                get { return Model.Name; }
                set { SetValue(nameof(Name), () => Model.Name, v => Model.Name = v, value?.Trim()); }
            }

            #endregion
            #region Object

            /// <summary>
            /// A null name renders as an empty string instead of null.
            /// </summary>
            public override string ToString()
            {
                return Name ?? string.Empty;
            }

            #endregion
        }
        /// <summary>
        /// Farmer identity: required surname and forename, which are the only trimmed fields, plus
        /// the identity-document number, issuer and issue date.
        /// </summary>
        public sealed class ClientAsFarmerIdentityViewModel : ClientIdentityViewModelBase
        {
            #region Properties

            [Required]
            [UILayout(384, Row = 0, Column = 1)]
            [DisplayName("Imię")]
            public string Forename
            {
                get { return Model.Forename; }
                set { SetValue(nameof(Forename), () => Model.Forename, v => Model.Forename = v, value?.Trim()); }
            }
            [Required]
            [UILayout(393, Row = 0, Column = 0)]
            [DisplayName("Nazwisko")]
            public string Surname
            {
                get { return Model.Surname; }
                set { SetValue(nameof(Surname), () => Model.Surname, v => Model.Surname = v, value?.Trim()); }
            }
            [UILayout(401, Row = 1, Column = 0)]
            [DisplayName("Numer dokumentu")]
            public string IdentityDocumentNumber
            {
                get { return Model.IdentityDocumentNumber; }
                set { SetValue(nameof(IdentityDocumentNumber), () => Model.IdentityDocumentNumber, v => Model.IdentityDocumentNumber = v, value); }
            }
            [UILayout(409, Row = 2, Column = 0, ColumnSpan = 2)]
            [DisplayName("Seria dokumentu")]
            public string IdentityDocumentIssuer
            {
                get { return Model.IdentityDocumentIssuer; }
                set { SetValue(nameof(IdentityDocumentIssuer), () => Model.IdentityDocumentIssuer, v => Model.IdentityDocumentIssuer = v, value); }
            }
            [UILayout(417, Row = 1, Column = 1)]
            [DisplayName("Data wydania dokumentu")]
            public DateTime IdentityDocumentIssueDate
            {
                // An unset issue date reads as the current moment, so the editor always has a date
                // to show. The model stays null until the field is written.
                get { return Model.IdentityDocumentIssueDate ?? DateTime.Now; }
                set { SetValue(nameof(IdentityDocumentIssueDate), () => Model.IdentityDocumentIssueDate, v => Model.IdentityDocumentIssueDate = v, value); }
            }

            #endregion
            #region Object

            public override string ToString()
            {
                // Surname comes before forename, both passed to DataHelper.JoinWithoutNullOrEmpty
                // with a space. A null result falls back to an empty string.
                return DataHelper.JoinWithoutNullOrEmpty(" ", Surname, Forename) ?? string.Empty;
            }

            #endregion
        }
        /// <summary>
        /// Private-person identity: surname on row 0 and forename on row 1, both required and
        /// trimmed on write.
        /// </summary>
        public sealed class ClientAsPersonIdentityViewModel : ClientIdentityViewModelBase
        {
            #region Properties

            [Required]
            [UILayout(434, Row = 0)]
            [DisplayName("Nazwisko")]
            public string Surname
            {
                get { return Model.Surname; }
                set { SetValue(nameof(Surname), () => Model.Surname, v => Model.Surname = v, value?.Trim()); }
            }
            [Required]
            [UILayout(443, Row = 1)]
            [DisplayName("Imię")]
            public string Forename
            {
                get { return Model.Forename; }
                set { SetValue(nameof(Forename), () => Model.Forename, v => Model.Forename = v, value?.Trim()); }
            }

            #endregion
            #region Object

            public override string ToString()
            {
                return DataHelper.JoinWithoutNullOrEmpty(" ", Surname, Forename) ?? string.Empty;
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Cached identity child. The Identity getter replaces it whenever the model's type no
        /// longer matches the subclass held here.
        /// </summary>
        private ClientIdentityViewModelBase _identity;

        /// <summary>
        /// Backing value of Map, written only through the Map setter.
        /// </summary>
        private string _map;

        /// <summary>
        /// Created on the first read of PriceGroupsLookup by ??= and reused afterwards. The lookup
        /// is filtered to price groups meant for clients.
        /// </summary>
        private IItemLookup _priceGroupsLookup;

        #endregion
        #region Properties

        /// <summary>
        /// Throws InvalidOperationException rather than returning null when this element has no
        /// ClientVM parent.
        /// </summary>
        internal ClientVM ClientVM => GetParent<ClientVM>() ?? throw new InvalidOperationException();

        /// <summary>
        /// All four conditions must hold: the record is not blocked, the app is online, client
        /// editing is enabled in settings, and the user has KlienciEdycja.
        /// </summary>
        public bool CanWrite => !IsRecordBlocked && VendoAppContext.IsOnline && VendoSettingsManager.Current.EnableClientsEdition && VendoPermissionManager.HasPermission(UprawnienieTyp.KlienciEdycja);

        #region Groups

        [UIGroup]
        [UILayout(57)]
        public string GroupBasic => "Dane podstawowe"._TX();

        [UIGroup]
        [UILayout(60)]
        public string GroupContact => "Kontakt"._TX();

        [UIGroup]
        [UILayout(63)]
        public string GroupAddress => "Adres"._TX();

        [UIGroup]
        [UILayout(66)]
        public string GroupSale => "Sprzedaż"._TX();
        /// <summary>
        /// The whole sales group is readable only with KlienciPolitykaSprzedazyOdczyt.
        /// </summary>
        public bool GroupSaleCanRead => VendoPermissionManager.HasPermission(UprawnienieTyp.KlienciPolitykaSprzedazyOdczyt);

        [UIGroup]
        [UILayout(70)]
        [DisplayName("Parametry")]
        public string GroupUserFields => "Parametry"._TX();
        /// <summary>
        /// Userfields is null until InitializeAsync has run, and == true turns that null into
        /// false, so the group stays hidden. After initialization it shows only when at least one
        /// property is visible.
        /// </summary>
        public bool GroupUserFieldsCanRead => Userfields?.HasVisibleProperties == true;

        [UIGroup]
        [UILayout(75)]
        public string GroupRodoAggrement => "Zgody Rodo"._TX();
        /// <summary>
        /// Two things are needed: a consent record on the model and a built consent view model with
        /// visible properties. Clients without a RodoAgreement never get this group, because
        /// InitializeAsync does not build RodoAggrement for them.
        /// </summary>
        public bool GroupRodoAggrementCanRead => Model.RodoAgreement != null && RodoAggrement?.HasVisibleProperties == true;

        [UIGroup]
        [UILayout(79)]
        public string GroupOther => "Pozostałe dane"._TX();

        #endregion

        #region GroupBasic

        /// <summary>
        /// Required, and trimmed on write, so " K01 " is stored as "K01".
        /// </summary>
        [UIGroup(nameof(GroupBasic))]
        [UILayout(0)]
        [Required]
        [DisplayName("Kod")]
        public string Code
        {
            get { return Model.Code; }
            set { SetValue(nameof(Code), () => Model.Code, v => Model.Code = v, value?.Trim()); }
        }
        /// <summary>
        /// A client not yet created can always have its code typed. Once created, changing the code
        /// needs KlienciKodEdycja.
        /// </summary>
        public bool CodeCanWrite => !Model.IsCreated() || VendoPermissionManager.HasPermission(UprawnienieTyp.KlienciKodEdycja);

        [UIGroup(nameof(GroupBasic))]
        [UILabel(Show = false)]
        [UILayout(1)]
        public ClientIdentityViewModelBase Identity
        {
            get
            {
                var status = Model.ETyp;

                // The identity is rebuilt when none is cached or when the cached subclass stands
                // for another type. For example, a client switched from Firma to Rolnik gets a new
                // farmer view model on the next read.
                if (_identity == null || _identity.GetIdentityStatus() != status)
                {
                    // The outgoing identity goes to SetChild with false and the new one with true.
                    // This keeps the child registration in step with _identity.
                    if (_identity != null)
                        SetChild(_identity, false);

                    // ETyp must have a value here; if it is null, .Value throws
                    // InvalidOperationException.
                    var identityType = ClientIdentityViewModelBase.GetIdentityType(status!.Value);
                    // Created by reflection through the parameterless constructor of the chosen
                    // nested type.
                    _identity = (ClientIdentityViewModelBase)Activator.CreateInstance(identityType);

                    if (_identity != null)
                        SetChild(_identity, true);
                }

                return _identity;
            }
        }

        #endregion
        #region GroupContact

        [UIGroup(nameof(GroupContact))]
        [UILayout(125, Row = 0)]
        [UILink(Link = nameof(ClientGeneralController.ShowPhoneNumbers))]
        [DisplayName("Telefon")]
        public string PhoneNumber => Model.PhoneNumber;

        [UIGroup(nameof(GroupContact))]
        [UILayout(131, Row = 1)]
        [UILink(Link = nameof(ClientGeneralController.ShowEmailAddresses))]
        [DisplayName("Adres e-mail")]
        public string EmailAddress => Model.EmailAddress;

        [UIGroup(nameof(GroupContact))]
        [UILayout(137, Row = 2)]
        [UILink(LinkProperty = nameof(WebsiteAddress))]
        [DisplayName("Strona internetowa")]
        public string WebsiteAddress
        {
            get { return Model.WebsiteAddress; }
            set { SetValue(nameof(WebsiteAddress), () => Model.WebsiteAddress, v => Model.WebsiteAddress = v, value); }
        }

        #endregion
        #region GroupAddress
        [UIBrowsable(false)]
        public bool HasAddress => !string.IsNullOrWhiteSpace(City);

        [UIGroup(nameof(GroupAddress))]
        [UILayout(154, Row = 0, Column = 0, ColumnSpan = 2)]
        [DisplayName("Ulica")]
        public string Street
        {
            get { return Model.AddressStreet; }
            set { SetValue(nameof(Street), () => Model.AddressStreet, v => Model.AddressStreet = v, value?.Trim()); }
        }

        [UIGroup(nameof(GroupAddress))]
        [UILayout(163, Row = 0, Column = 2, ColumnSize = 3)]
        [DisplayName("Nr domu")]
        public string BuildingNumber
        {
            get { return Model.AddressBuildingNumber; }
            set { SetValue(nameof(BuildingNumber), () => Model.AddressBuildingNumber, v => Model.AddressBuildingNumber = v, value); }
        }

        [UIGroup(nameof(GroupAddress))]
        [UILayout(172, Row = 0, Column = 3, ColumnSize = 3)]
        [DisplayName("Nr lokalu")]
        public string ApartmentNumber
        {
            get { return Model.AddressApartmentNumber; }
            set { SetValue(nameof(ApartmentNumber), () => Model.AddressApartmentNumber, v => Model.AddressApartmentNumber = v, value); }
        }

        [UIGroup(nameof(GroupAddress))]
        [UILayout(181, Row = 1, Column = 0, ColumnSize = 3)]
        [DisplayName("Kod pocztowy")]
        public string ZipOrPostalCode
        {
            get { return Model.AddressZipOrPostalCode; }
            set { SetValue(nameof(ZipOrPostalCode), () => Model.AddressZipOrPostalCode, v => Model.AddressZipOrPostalCode = v, value); }
        }

        [UIGroup(nameof(GroupAddress))]
        [UILayout(190, Row = 1, Column = 1, ColumnSize = 5)]
        [DisplayName("Miasto")]
        public string City
        {
            get { return Model.AddressCity; }
            set { SetValue(nameof(City), () => Model.AddressCity, v => Model.AddressCity = v, value); }
        }

        [UIGroup(nameof(GroupAddress))]
        [UILayout(199, Row = 1, Column = 2, ColumnSize = 3)]
        [VendoUIDictionary(VendoDictionaryType.StateOrProvince)]
        [DisplayName("Region")]
        public int StateOrProvinceId
        {
            get { return Model.AddressStateOrProvinceId; }
            set { SetValue(nameof(StateOrProvinceId), () => Model.AddressStateOrProvinceId, v => Model.AddressStateOrProvinceId = v, value); }
        }

        [UIGroup(nameof(GroupAddress))]
        [UILayout(209, Row = 1, Column = 3, ColumnSpan = 2)]
        [VendoUIDictionary(VendoDictionaryType.Country)]
        [DisplayName("Kraj")]
        public int CountryId
        {
            get { return Model.AddressCountryId; }
            set { SetValue(nameof(CountryId), () => Model.AddressCountryId, v => Model.AddressCountryId = v, value); }
        }

        [UISupportedOn(UIPlatformKind.Desktop)]
        [UIGroup(nameof(GroupAddress))]
        [UIMap]
        [UILabel(Show = false)]
        public string Map
        {
            get { return _map; }
            set { SetValue(ref _map, value, nameof(Map)); }
        }
        [UIBrowsable(false)]
        public bool MapCanRead => !string.IsNullOrEmpty(Map);

        [UIGroup(nameof(GroupAddress))]
        [UILayout(231, Row = 2, Column = 0, ColumnSpan = 4)]
        public string Nip
        {
            get { return Model.Nip; }
            set { SetValue(nameof(Nip), () => Model.Nip, v => Model.Nip = v, value); }
        }

        public AddressData GetAddressData()
        {
            return Model.GetAddressData();
        }

        #endregion
        #region GroupSale

        /// <summary>
        /// Every money field in the sales group uses these fixed values, 2 decimal places and the
        /// PLN unit, whatever the client.
        /// </summary>
        public int CurrencyDecimalPlaces
        {
            get { return 2; }
        }
        public string CurrencyUnit
        {
            get { return "PLN"._TX(); }
        }
        public string DayUnit
        {
            get { return "DNI"._TX(); }
        }

        [UIGroup(nameof(GroupSale))]
        [UILayout(0, 0)]
        [VendoUILookup(nameof(PriceGroupsLookup))]
        [DisplayName("Grupa cenowa")]
        public int PriceGroupId
        {
            get { return Model.PriceGroupId; }
            set { SetValue(nameof(PriceGroupId), () => Model.PriceGroupId, v => Model.PriceGroupId = v, value); }
        }
        public IItemLookup PriceGroupsLookup
        {
            get { return _priceGroupsLookup ??= VendoUILookup.Create(VendoDictionaryType.PriceGroup, filter: PredefinedFilters.PriceGroups.ForClients); }
        }

        [UIGroup(nameof(GroupSale))]
        [UILayout(0, 1)]
        [VendoUIDictionary(VendoDictionaryType.PaymentForm)]
        [DisplayName("Forma płatności")]
        public int PaymentFormId
        {
            get { return Model.PaymentFormId; }
            set { SetValue(nameof(PaymentFormId), () => Model.PaymentFormId, v => Model.PaymentFormId = v, value); }
        }

        /// <summary>
        /// Payment period, liabilities, discount and credit limit have no setters, so this tab
        /// shows them read-only.
        /// </summary>
        [UIGroup(nameof(GroupSale))]
        [UILayout(1, 0)]
        [UINumeric(UnitProperty = nameof(DayUnit))]
        [DisplayName("Okres spłaty")]
        public int PaymentPeriod
        {
            get { return Model.PaymentPeriod; }
        }

        [UIGroup(nameof(GroupSale))]
        [UILayout(1, 1)]
        [UILink(Link = nameof(ClientGeneralController.ShowLiabilitiesList))]
        [UINumeric(UnitProperty = nameof(CurrencyUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        [DisplayName("Zadłużenie")]
        public decimal Liabilities
        {
            get { return Model.Liabilities; }
        }

        [UIGroup(nameof(GroupSale))]
        [UILayout(2, 0)]
        [UINumeric(UnitProperty = nameof(CurrencyUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        [DisplayName("Upust")]
        public decimal Discount
        {
            // A null discount shows as 0. The credit limit below does the same.
            get { return Model.Discount ?? 0m; }
        }

        [UIGroup(nameof(GroupSale))]
        [UILayout(2, 1)]
        [UINumeric(UnitProperty = nameof(CurrencyUnit), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        [DisplayName("Limit kredytowe")]
        public decimal CreditLimit
        {
            get { return Model.CreditLimit ?? 0m; }
        }

        #endregion
        #region GroupUserFields

        [UIGroup(nameof(GroupUserFields))]
        [UILayout(299)]
        [UILabel(Show = false)]
        public UserFieldsVM Userfields { get; private set; }

        #endregion
        #region GroupRodoAggrement

        [UIGroup(nameof(GroupRodoAggrement))]
        [UILayout(308)]
        [UILabel(Show = false)]
        public UserFieldsVM RodoAggrement { get; private set; }

        #endregion
        #region GroupOther

        [UIGroup(nameof(GroupOther))]
        [UILayout(0)]
        [VendoUIDictionary(VendoDictionaryType.Employee)]
        [DisplayName("Opiekun")]
        public int? EmployeeAttendantId
        {
            get { return Model.EmployeeAttendantId; }
            // Clearing the attendant writes 0 into the model rather than null, because the setter
            // passes v.GetValueOrDefault().
            set { SetValue(nameof(EmployeeAttendantId), () => Model.EmployeeAttendantId, v => Model.EmployeeAttendantId = v.GetValueOrDefault(), value); }
        }

        [UIGroup(nameof(GroupOther))]
        [UILayout(1)]
        [UIString(UIStringType.Multiline, 1, 12)]
        [DisplayName("Opis")]
        public string Description
        {
            get { return Model.Description; }
            set { SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value); }
        }

        #endregion

        #endregion
        #region Constructor

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ClientGeneralVM() { }

        #endregion
        #region Methods

        /// <summary>
        /// Userfields is always built and attached. The consent view model is built only when the
        /// client has a RodoAgreement. It is read-only, because CanWrite returns false, and it
        /// takes its field definitions from the user-field definitions repository for ZgodaRodo.
        /// </summary>
        public override async Task InitializeAsync()
        {
            Userfields = await UserFieldsVM.Create(() => Model);
            SetChild(Userfields);

            if (Model.RodoAgreement != null)
            {
                RodoAggrement = await UserFieldsVM.Create(() => Model.RodoAgreement,
                    new UserFieldsOptions
                    {
                        CanWrite = () => false,
                        CustomFieldDefinitions = () => (VendoUnitOfWork.Instance.GetRepository<IUserFieldsDefinitionsRepository>()
                            .List(TypDanychRekordu.ZgodaRodo), null)
                    });
                SetChild(RodoAggrement);
            }
        }

        public ITypeDescriptor GetTypeDescriptor()
        {
            // The descriptor starts from this type's properties. Users with
            // KlienciDostepDoZadluzenia get it back unchanged.
            var descriptor = new TypeDescriptorBuilder(GetType());
            if (VendoPermissionManager.HasPermission(UprawnienieTyp.KlienciDostepDoZadluzenia))
                return descriptor.Create();

            // If the builder holds no Liabilities property, nothing is swapped.
            var liabilitiesProperty = descriptor.Properties.FirstOrDefault(x => x.Name == nameof(Liabilities));
            if (liabilitiesProperty == null)
                return descriptor.Create();

            // The placeholder copies the original's layout and group attributes, so it sits in the
            // same cell under the same caption. It shows a right-aligned row of dashes, and
            // .First() relies on Liabilities carrying both attributes.
            var fakeLiabilitiesProperty = DelegatePropertyDescriptor.Create<ClientGeneralVM, string>(
                "FakeLiabilities",
                x => "------------",
                attributes: new Attribute[]
                {
                    liabilitiesProperty.Attributes.OfType<UILayoutAttribute>().First(),
                    liabilitiesProperty.Attributes.OfType<UIGroupAttribute>().First(),
                    new UIStringAttribute { Alignment = UIAlignment.Right },
                    new DisplayNameAttribute("Zadłużenie"._TX())
                });

            // With the real property removed, the amount never reaches the view for these users.
            // Its link to ShowLiabilitiesList goes too, because the placeholder carries no UILink.
            descriptor.Properties.Remove(liabilitiesProperty);
            descriptor.Properties.Add(fakeLiabilitiesProperty);

            return descriptor.Create();
        }

        #endregion
    }
}
