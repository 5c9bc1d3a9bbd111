/*
 * Describes the document table for building SQL: each column property wraps the column name used
 * by the matching property of the Document entity, so queries and entity mapping refer to the same
 * database columns. Only Document properties that carry a Column attribute have a counterpart
 * here; Warehouse2Id, EventId, Subkind and Date3 have none. Besides plain columns, the class
 * offers conditions that test single bits of the flag column. These are built from the bit-number
 * constants declared on Document, so SQL filters and the entity's flag properties read the same
 * bits.
 */
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
    /// <summary>
    /// Tabela dokumentów
    /// </summary>
    public class DocumentTable : VendoTable
    {
        /// <summary>
        /// The table name passed to the base class must stay equal to the one in the Table
        /// attribute on Document.
        /// </summary>
        public DocumentTable() : base("tb_document")
        {
        }

        public SqlColumn Id { get { return Column("id"); } }

        /// <summary>
        /// The bit conditions further down test this column using Document's constants. A flag of
        /// 3, binary 011, has bits 0 and 1 set, so it meets IsGrossIssued and IsClosed but not
        /// VatCalculatedWithPositionsSum. Changing a constant on Document changes both the entity
        /// property and the SQL condition.
        /// </summary>
        public SqlColumn Flag { get { return Column("flag"); } }

        public SqlColumn FullNumber { get { return Column("full_number"); } }

        public SqlColumn StrangeNumber { get { return Column("strange_number"); } }

        public SqlColumn OrderNumber { get { return Column("order_number"); } }

        public SqlColumn Number { get { return Column("number"); } }

        public SqlColumn Series { get { return Column("series"); } }

        public SqlColumn Year { get { return Column("year"); } }

        /// <summary>
        /// Named Prefix here, while Document maps the same prefix column to its Infix property.
        /// </summary>
        public SqlColumn Prefix { get { return Column("prefix"); } }

        public SqlColumn Date1 { get { return Column("date1"); } }

        public SqlColumn Date2 { get { return Column("date2"); } }

        public SqlColumn PaymentDate { get { return Column("payment_date"); } }

        public SqlColumn NetValue { get { return Column("net_value"); } }

        /// <summary>
        /// On Document this column is marked DatabaseGeneratedOption.Computed, so its value comes
        /// from the database.
        /// </summary>
        public SqlColumn NetValueMainCurrency { get { return Column("net_value_main_currency"); } }

        public SqlColumn GrossValue { get { return Column("gross_value"); } }

        public SqlColumn VatValue { get { return Column("vat_value"); } }

        public SqlColumn PaidValue { get { return Column("paid_value"); } }

        public SqlColumn KindId { get { return Column("kind_id"); } }

        public SqlColumn RealizationDocumentKindId { get { return Column("realization_document_kind_id"); } }

        public SqlColumn WarehouseId { get { return Column("warehouse_id"); } }

        public SqlColumn BranchId { get { return Column("branch_id"); } }

        public SqlColumn BuyerClientId { get { return Column("buyer_client_id"); } }

        public SqlColumn ReceiverClientId { get { return Column("receiver_client_id"); } }

        public SqlColumn PaymentFormId { get { return Column("payment_form_id"); } }

        public SqlColumn PriceGroupId { get { return Column("price_group_id"); } }

        public SqlColumn CurrencyId { get { return Column("currency_id"); } }

        public SqlColumn CurrencyExchange { get { return Column("currency_exchange"); } }

        public SqlColumn TraderId { get { return Column("trader_id"); } }

        public SqlColumn PriceCorrectionId { get { return Column("price_correction_id"); } }

        public SqlColumn OrderId { get { return Column("order_id"); } }

        public SqlColumn StatusId { get { return Column("status_id"); } }

        public SqlColumn Description { get { return Column("description"); } }

        public SqlColumn BuyerClientName { get { return Column("buyer_client_name"); } }

        public SqlColumn BuyerClientNip { get { return Column("buyer_client_nip"); } }

        public SqlColumn BuyerClientAddress { get { return Column("buyer_client_address"); } }

        public SqlColumn BuyerClientAddressCity { get { return Column("buyer_client_address_city"); } }

        /// <summary>
        /// Named with ZipOrPostalCode here; the matching Document property is
        /// BuyerClientAddressPostalCode, and the receiver column below follows the same pattern.
        /// </summary>
        public SqlColumn BuyerClientAddressZipOrPostalCode { get { return Column("buyer_client_address_zip_or_postal_code"); } }

        public SqlColumn ReceiverClientName { get { return Column("receiver_client_name"); } }

        public SqlColumn ReceiverClientNip { get { return Column("receiver_client_nip"); } }

        public SqlColumn ReceiverClientAddress { get { return Column("receiver_client_address"); } }

        public SqlColumn ReceiverClientAddressCity { get { return Column("receiver_client_address_city"); } }

        public SqlColumn ReceiverClientAddressZipOrPostalCode { get { return Column("receiver_client_address_zip_or_postal_code"); } }

        /// <summary>
        /// Warunek: ceny podane jako brutto
        /// </summary>
        public SqlExpression IsGrossIssued { get { return SqlExpression.IsBitOn(Flag, Document.IsGrossIssuedFlagBit); } }

        /// <summary>
        /// Warunek: dokument zamknięty
        /// </summary>
        public SqlExpression IsClosed { get { return SqlExpression.IsBitOn(Flag, Document.IsClosedFlagBit); } }

        /// <summary>
        /// Warunek: VAT obliczany na podstawie pozycji
        /// </summary>
        public SqlExpression VatCalculatedWithPositionsSum { get { return SqlExpression.IsBitOn(Flag, Document.VatCalculatedWithPositionsSumFlagBit); } }

        /// <inheritdoc />
        public override string GetIdColumnName()
        {
            // Matches the Key column of Document, whose Id is not generated by the database.
            return "id";
        }
    }
}
