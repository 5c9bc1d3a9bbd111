/*
 * Maps a client record to the main.tb_client table and pairs it with ClientTable, which exposes
 * the same columns as SQL column objects for building queries. Client has plain column-backed
 * properties and also typed views over raw integers. ETyp and EDefaultExportation cast stored ints
 * to enums, and IsCertificated reads and writes one bit of Flag through static helpers that
 * ClientTable mirrors in SQL with IsBitOn. GetAddressData turns the region and country ids into
 * names through DbDictionaries. The credit, payer and receiver column names are constants in
 * ClientTable, so the entity attributes and the table columns share one spelling.
 */
using System;
using System.Collections.Generic;
using Allaren.API.DTO.CRM;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM.Kind;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;
using static TalteZa.Entities.ClientPerson;
using ELMEVEX;
using ELMEVEX.Sql.Translation.Rules.Value;
using TalteZa.Device;
using Int32Extensions = ELMEVEX.Utils.IntExtensions;

namespace TalteZa.Entities
{
    [Table("tb_client", Schema = "main")]
    public class Client : LogicEntity, ILogicEntity, ILogicEntityWithUserFields
    {
        /// <summary>
        /// The key is nullable and marked DatabaseGeneratedOption.None, so the attribute does not
        /// declare it as generated by the database. A new Client has a null Id until one is
        /// assigned.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        /// <summary>
        /// Holds the IsCertificated bit, which the IsCertificated property and the static
        /// GetIsCertificated and SetIsCertificated helpers read and write.
        /// </summary>
        [Column("flag")]
        public int Flag { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("forename")]
        public string Forename { get; set; }

        [Column("surname")]
        public string Surname { get; set; }

        [Column("identity_document_number")]
        public string IdentityDocumentNumber { get; set; }

        [Column("identity_document_issuer")]
        public string IdentityDocumentIssuer { get; set; }

        [Column("identity_document_issue_date")]
        public DateTime? IdentityDocumentIssueDate { get; set; }

        /// <summary>
        /// The property name differs from its column. Typ is stored in "status", and ClientTable
        /// exposes the same column as Status, not Typ.
        /// </summary>
        [Column("status")]
        public int? Typ { get; set; }

        [Column("kind_id")]
        public int KindId { get; set; }

        [Column("nip")]
        public string Nip { get; set; }

        [Column("regon")]
        public string Regon { get; set; }

        [Column("address_street")]
        public string AddressStreet { get; set; }

        [Column("address_building_number")]
        public string AddressBuildingNumber { get; set; }

        [Column("address_apartment_number")]
        public string AddressApartmentNumber { get; set; }

        [Column("address_zip_or_postal_code")]
        public string AddressZipOrPostalCode { get; set; }

        [Column("address_city")]
        public string AddressCity { get; set; }

        /// <summary>
        /// GetAddressData treats zero or a negative id as unset and then skips the region lookup,
        /// leaving Region null.
        /// </summary>
        [Column("address_state_or_province_id")]
        public int AddressStateOrProvinceId { get; set; }

        /// <summary>
        /// GetAddressData treats zero or a negative id as unset and then uses "Polska" as the
        /// country name.
        /// </summary>
        [Column("address_country_id")]
        public int AddressCountryId { get; set; }

        [Column("phone_number")]
        public string PhoneNumber { get; set; }

        [Column("email_address")]
        public string EmailAddress { get; set; }

        [Column("website_address")]
        public string WebsiteAddress { get; set; }

        [Column("price_group_id")]
        public int PriceGroupId { get; set; }

        [Column("payment_form_id")]
        public int PaymentFormId { get; set; }

        [Column("discount")]
        public decimal? Discount { get; set; }

        [Column("credit_limit")]
        public decimal? CreditLimit { get; set; }

        [Column("liabilities")]
        public decimal Liabilities { get; set; }

        [Column("default_exportation")]
        public int DefaultExportation { get; set; }

        [Column("payment_period")]
        public int PaymentPeriod { get; set; }

        [Column("employee_found_id")]
        public int EmployeeFoundId { get; set; }

        [Column("employee_attendant_id")]
        public int EmployeeAttendantId { get; set; }

        [Column("currency_id")]
        public int? CurrencyId { get; set; }

        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// The column name comes from a ClientTable constant, so this attribute and
        /// ClientTable.CreditLimitToUse change together. The properties above spell their names as
        /// literals in both classes, so a rename must be made in both places.
        /// </summary>
        [Column(ClientTable.CreditLimitToUseColumn)]
        public decimal CreditLimitToUse { get; set; }

        /// <summary>
        /// All payer fields are nullable, unlike the client's own PriceGroupId, PaymentFormId and
        /// PaymentPeriod, so each one can hold no value.
        /// </summary>
        [Column(ClientTable.PayerIdColumn)]
        public int? PayerId { get; set; }

        [Column(ClientTable.PayerNameColumn)]
        public string PayerName { get; set; }

        [Column(ClientTable.PayerNipColumn)]
        public string PayerNip { get; set; }

        [Column(ClientTable.PayerAddressColumn)]
        public string PayerAddress { get; set; }

        [Column(ClientTable.PayerAddressCityColumn)]
        public string PayerAddressCity { get; set; }

        [Column(ClientTable.PayerAddressPostalCodeColumn)]
        public string PayerAddressPostalCode { get; set; }

        [Column(ClientTable.PayerPriceGroupIdColumn)]
        public int? PayerPriceGroupId { get; set; }

        [Column(ClientTable.PayerPaymentFormIdColumn)]
        public int? PayerPaymentFormId { get; set; }

        [Column(ClientTable.PayerPaymentPeriodColumn)]
        public int? PayerPaymentPeriod { get; set; }

        [Column(ClientTable.PayerCurrencyIdColumn)]
        public int? PayerCurrencyId { get; set; }

        [Column(ClientTable.PayerDiscountColumn)]
        public decimal? PayerDiscount { get; set; }

        [Column(ClientTable.PayerKindIdColumn)]
        public int? PayerKindId { get; set; }

        /// <summary>
        /// The receiver fields hold only an id, a name, a nip and address parts; they have no
        /// pricing counterparts like the payer group.
        /// </summary>
        [Column(ClientTable.ReceiverIdColumn)]
        public int? ReceiverId { get; set; }

        [Column(ClientTable.ReceiverNameColumn)]
        public string ReceiverName { get; set; }

        [Column(ClientTable.ReceiverNipColumn)]
        public string ReceiverNip { get; set; }

        [Column(ClientTable.ReceiverAddressColumn)]
        public string ReceiverAddress { get; set; }

        [Column(ClientTable.ReceiverAddressCityColumn)]
        public string ReceiverAddressCity { get; set; }

        [Column(ClientTable.ReceiverAddressPostalCodeColumn)]
        public string ReceiverAddressPostalCode { get; set; }

        /// <summary>
        /// Typed view of Typ. The getter casts the stored int directly, so any integer comes back
        /// as that numeric KlientTyp value, even one with no named member. The setter ignores null,
        /// so assigning null leaves Typ as it was; to clear the column, set Typ itself.
        /// </summary>
        public KlientTyp? ETyp
        {
            get => (KlientTyp?)this.Typ;
            set
            {
                if (value != null)
                {
                    this.Typ = (int?)value;
                }
            }
        }

        /// <summary>
        /// Casts both ways between DefaultExportation and OgolnaEksportowosc without a check. A
        /// stored number with no named member reads back as an unnamed enum value and does not
        /// throw.
        /// </summary>
        public OgolnaEksportowosc EDefaultExportation
        {
            get => (OgolnaEksportowosc)this.DefaultExportation;
            set => this.DefaultExportation = (int)value;
        }

        /// <summary>
        /// The setter passes the current Flag into SetIsCertificated and stores the result, so the
        /// bit change is applied to the existing flag value instead of starting from zero.
        /// </summary>
        public bool IsCertificated
        {
            get => GetIsCertificated(this.Flag);
            set => this.Flag = SetIsCertificated(this.Flag, value);
        }

        /// <summary>
        /// These coordinates, RodoAgreement and UserFields have no Column attribute, unlike the
        /// properties above, so this class does not tie them to any tb_client column.
        /// </summary>
        public decimal? GpsLocalizationX { get; set; }
        public decimal? GpsLocalizationY { get; set; }

        public RodoAgreement RodoAgreement { get; set; }

        public IList<UserFieldValue> UserFields { get; set; }

        /// <summary>
        /// Tags this entity as TypDanychRekordu.Klient for the LogicEntity base type.
        /// </summary>
        public override TypDanychRekordu GetDataType()
            => TypDanychRekordu.Klient;

        /// <summary>
        /// Wraps the non-nullable KindId, so the result is never null even though the signature
        /// allows null. A KindId of 0 is returned as 0.
        /// </summary>
        public override int? GetKind()
            => new int?(this.KindId);

        /// <summary>
        /// Being static, this helper can test a raw flag value read outside a Client instance. The
        /// bit comes from FlagClient.IsCertificated, the same bit that ClientTable.IsCertificated
        /// tests in SQL.
        /// </summary>
        public static bool GetIsCertificated(int flag)
            => flag.FlagGetBit((int)FlagClient.IsCertificated);

        /// <summary>
        /// Returns the new flag value and changes nothing itself. The caller must store the result,
        /// as the IsCertificated setter does.
        /// </summary>
        public static int SetIsCertificated(int flag, bool value)
            => flag.FlagSetBit((int)FlagClient.IsCertificated, value);

        /// <summary>
        /// Copies the address columns and turns the ids into names. An id above 0 triggers a
        /// DbDictionaries lookup, and a missing entry gives null through ?. . An unresolved Region
        /// stays null, but Country falls back to "Polska". For example, AddressCountryId = 0 skips
        /// the lookup and gives Country = "Polska", and so does a positive id whose lookup returns
        /// no name.
        /// </summary>
        public AddressData GetAddressData()
            => new AddressData()
            {
                Street = AddressStreet,
                BuildingNumber = AddressBuildingNumber,
                ApartmentNumber = AddressApartmentNumber,
                City = AddressCity,
                ZipCode = AddressZipOrPostalCode,
                Region = AddressStateOrProvinceId > 0 ? DbDictionaries.GetRegion(AddressStateOrProvinceId)?.Name : null,
                Country = (AddressCountryId > 0 ? DbDictionaries.GetCountry(AddressCountryId)?.Name : null) ?? "Polska",
            };

        /// <summary>
        /// Passes Code ahead of Name to the helper and turns a null result into string.Empty, so
        /// ToString never returns null.
        /// </summary>
        public override string ToString()
            => DataHelper.FirstNotNullOrEmpty(new string[] { this.Code, this.Name }) ?? string.Empty;
    }
    /// <summary>
    /// Describes tb_client for queries. Each property calls the base Column method on every access
    /// and returns the SqlColumn for one column.
    /// </summary>
    public class ClientTable : AllarenTable
    {
        /// <summary>
        /// These constants are shared with the Column attributes on Client, so each name is spelled
        /// once for both classes. Being internal, they can only be used by code in this assembly.
        /// </summary>
        internal const string CreditLimitToUseColumn = "credit_limit_to_use";

        internal const string PayerIdColumn = "payer_id";

        internal const string PayerNameColumn = "payer_name";

        internal const string PayerNipColumn = "payer_nip";

        internal const string PayerAddressColumn = "payer_address";

        internal const string PayerAddressCityColumn = "payer_address_city";

        internal const string PayerAddressPostalCodeColumn = "payer_address_postal_code";

        internal const string PayerPriceGroupIdColumn = "payer_price_group_id";

        internal const string PayerPaymentFormIdColumn = "payer_payment_form_id";

        internal const string PayerPaymentPeriodColumn = "payer_payment_period";

        internal const string PayerCurrencyIdColumn = "payer_currency_id";

        internal const string PayerDiscountColumn = "payer_discount";

        internal const string PayerKindIdColumn = "payer_kind_id";

        internal const string ReceiverIdColumn = "receiver_id";

        internal const string ReceiverNameColumn = "receiver_name";

        internal const string ReceiverNipColumn = "receiver_nip";

        internal const string ReceiverAddressColumn = "receiver_address";

        internal const string ReceiverAddressCityColumn = "receiver_address_city";

        internal const string ReceiverAddressPostalCodeColumn = "receiver_address_postal_code";

        public ELMEVEX.Sql.SqlColumn Id => Column("id");
        public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
        public ELMEVEX.Sql.SqlColumn Code => Column("code");
        public ELMEVEX.Sql.SqlColumn Name => Column("name");
        public ELMEVEX.Sql.SqlColumn Forename => Column("forename");
        public ELMEVEX.Sql.SqlColumn Surname => Column("surname");
        public ELMEVEX.Sql.SqlColumn IdentityDocumentNumber => Column("identity_document_number");
        public ELMEVEX.Sql.SqlColumn IdentityDocumentIssuer => Column("identity_document_issuer");
        public ELMEVEX.Sql.SqlColumn IdentityDocumentIssueDate => Column("identity_document_issue_date");
        /// <summary>
        /// The same "status" column that Client.Typ maps.
        /// </summary>
        public ELMEVEX.Sql.SqlColumn Status => Column("status");
        public ELMEVEX.Sql.SqlColumn KindId => Column("kind_id");
        public ELMEVEX.Sql.SqlColumn Nip => Column("nip");
        public ELMEVEX.Sql.SqlColumn Regon => Column("regon");
        public ELMEVEX.Sql.SqlColumn AddressStreet => Column("address_street");
        public ELMEVEX.Sql.SqlColumn AddressBuildingNumber => Column("address_building_number");
        public ELMEVEX.Sql.SqlColumn AddressApartmentNumber => Column("address_apartment_number");
        public ELMEVEX.Sql.SqlColumn AddressZipOrPostalCode => Column("address_zip_or_postal_code");
        public ELMEVEX.Sql.SqlColumn AddressCity => Column("address_city");
        public ELMEVEX.Sql.SqlColumn AddressStateOrProvinceId => Column("address_state_or_province_id");
        public ELMEVEX.Sql.SqlColumn AddressCountryId => Column("address_country_id");
        public ELMEVEX.Sql.SqlColumn PhoneNumber => Column("phone_number");
        public ELMEVEX.Sql.SqlColumn EmailAddress => Column("email_address");
        public ELMEVEX.Sql.SqlColumn WebsiteAddress => Column("website_address");
        public ELMEVEX.Sql.SqlColumn PriceGroupId => Column("price_group_id");
        public ELMEVEX.Sql.SqlColumn PaymentFormId => Column("payment_form_id");
        public ELMEVEX.Sql.SqlColumn Discount => Column("discount");
        public ELMEVEX.Sql.SqlColumn CreditLimit => Column("credit_limit");
        public ELMEVEX.Sql.SqlColumn Liabilities => Column("liabilities");
        public ELMEVEX.Sql.SqlColumn DefaultExportation => Column("default_exportation");
        public ELMEVEX.Sql.SqlColumn PaymentPeriod => Column("payment_period");
        public ELMEVEX.Sql.SqlColumn EmployeeFoundId => Column("employee_found_id");
        public ELMEVEX.Sql.SqlColumn EmployeeAttendantId => Column("employee_attendant_id");
        public ELMEVEX.Sql.SqlColumn CurrencyId => Column("currency_id");
        public ELMEVEX.Sql.SqlColumn Description => Column("description");
        public ELMEVEX.Sql.SqlColumn CreditLimitToUse => Column(CreditLimitToUseColumn);
        public ELMEVEX.Sql.SqlColumn PayerId => Column(PayerIdColumn);
        public ELMEVEX.Sql.SqlColumn PayerName => Column(PayerNameColumn);
        public ELMEVEX.Sql.SqlColumn PayerNip => Column(PayerNipColumn);
        public ELMEVEX.Sql.SqlColumn PayerAddress => Column(PayerAddressColumn);
        public ELMEVEX.Sql.SqlColumn PayerAddressCity => Column(PayerAddressCityColumn);
        public ELMEVEX.Sql.SqlColumn PayerAddressPostalCode => Column(PayerAddressPostalCodeColumn);
        public ELMEVEX.Sql.SqlColumn PayerPriceGroupId => Column(PayerPriceGroupIdColumn);
        public ELMEVEX.Sql.SqlColumn PayerPaymentFormId => Column(PayerPaymentFormIdColumn);
        public ELMEVEX.Sql.SqlColumn PayerPaymentPeriod => Column(PayerPaymentPeriodColumn);
        public ELMEVEX.Sql.SqlColumn PayerCurrencyId => Column(PayerCurrencyIdColumn);
        public ELMEVEX.Sql.SqlColumn PayerDiscount => Column(PayerDiscountColumn);
        public ELMEVEX.Sql.SqlColumn PayerKindId => Column(PayerKindIdColumn);
        public ELMEVEX.Sql.SqlColumn ReceiverId => Column(ReceiverIdColumn);
        public ELMEVEX.Sql.SqlColumn ReceiverName => Column(ReceiverNameColumn);
        public ELMEVEX.Sql.SqlColumn ReceiverNip => Column(ReceiverNipColumn);
        public ELMEVEX.Sql.SqlColumn ReceiverAddress => Column(ReceiverAddressColumn);
        public ELMEVEX.Sql.SqlColumn ReceiverAddressCity => Column(ReceiverAddressCityColumn);
        public ELMEVEX.Sql.SqlColumn ReceiverAddressPostalCode => Column(ReceiverAddressPostalCodeColumn);

        public ClientTable()
            : base("tb_client")
        { }

        /// <summary>
        /// Returns the same "id" column that Client.Id maps as its key.
        /// </summary>
        public override string GetIdColumnName() => "id";

        /// <summary>
        /// SQL counterpart of Client.IsCertificated. It tests the same FlagClient.IsCertificated
        /// bit of the flag column, so query filters match the in-memory getter.
        /// </summary>
        public ELMEVEX.Sql.SqlExpression IsCertificated
            => ELMEVEX.Sql.SqlExpression.IsBitOn(Flag, (int)FlagClient.IsCertificated);
    }
}
