using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>
	/// Definicja tabeli DocumentPosition
	/// </summary>
	public class DocumentPositionTable : VendoTable
	{
        /// <summary>
        /// Nazwa tabeli w bazie danych
        /// </summary>
		public DocumentPositionTable() : base("tb_document_position")
		{
		}

        /// <summary>
        /// Nazwa kolumny klucza
        /// </summary>
		public override string GetIdColumnName()
		{
			return "id";
		}

        /// <summary>
        /// Definicja kolumny Id
        /// </summary>
        public SqlColumn Id { get {return Column("id");} }
        /// <summary>
        /// Definicja kolumny Flag
        /// </summary>
        public SqlColumn Flag { get {return Column("flag");} }
        /// <summary>
        /// Definicja kolumny DocumentId
        /// </summary>
        public SqlColumn DocumentId { get {return Column("document_id");} }
        /// <summary>
        /// Definicja kolumny ArticleId
        /// </summary>
        public SqlColumn ArticleId { get {return Column("article_id");} }
        /// <summary>
        /// Definicja kolumny Name
        /// </summary>
        public SqlColumn Name { get {return Column("name");} }
        /// <summary>
        /// Definicja kolumny Quantity
        /// </summary>
        public SqlColumn Quantity { get {return Column("quantity");} }
        /// <summary>
        /// Definicja kolumny UnitId
        /// </summary>
        public SqlColumn UnitId { get {return Column("unit_id");} }
        /// <summary>
        /// Definicja kolumny NetBasePrice
        /// </summary>
        public SqlColumn NetBasePrice { get {return Column("net_base_price");} }
        /// <summary>
        /// Definicja kolumny DiscountPercent
        /// </summary>
        public SqlColumn DiscountPercent { get {return Column("discount_percent");} }
        /// <summary>
        /// Definicja kolumny VatRatePercent
        /// </summary>
        public SqlColumn VatRatePercent { get {return Column("vat_rate_percent");} }
        /// <summary>
        /// Definicja kolumny NetPrice
        /// </summary>
        public SqlColumn NetPrice { get {return Column("net_price");} }
        /// <summary>
        /// Definicja kolumny GrossPrice
        /// </summary>
        public SqlColumn GrossPrice { get {return Column("gross_price");} }
        /// <summary>
        /// Definicja kolumny NetPriceDocumentCurrency
        /// </summary>
        public SqlColumn NetPriceDocumentCurrency { get {return Column("net_price_document_currency");} }
        /// <summary>
        /// Definicja kolumny GrossPriceDocumentCurrency
        /// </summary>
        public SqlColumn GrossPriceDocumentCurrency { get {return Column("gross_price_document_currency");} }
        /// <summary>
        /// Definicja kolumny NetValue
        /// </summary>
        public SqlColumn NetValue { get {return Column("net_value");} }
        /// <summary>
        /// Definicja kolumny GrossValue
        /// </summary>
        public SqlColumn GrossValue { get {return Column("gross_value");} }
        /// <summary>
        /// Definicja kolumny NetValueDocumentCurrency
        /// </summary>
        public SqlColumn NetValueDocumentCurrency { get {return Column("net_value_document_currency");} }
        /// <summary>
        /// Definicja kolumny GrossValueDocumentCurrency
        /// </summary>
        public SqlColumn GrossValueDocumentCurrency { get {return Column("gross_value_document_currency");} }
        /// <summary>
        /// Definicja kolumny CurrencyId
        /// </summary>
        public SqlColumn CurrencyId { get {return Column("currency_id");} }
        /// <summary>
        /// Definicja kolumny CurrencyExchange
        /// </summary>
        public SqlColumn CurrencyExchange { get {return Column("currency_exchange");} }
        /// <summary>
        /// Definicja kolumny SerialNumber
        /// </summary>
        public SqlColumn SerialNumber { get {return Column("serial_number");} }
        /// <summary>
        /// Definicja kolumny OrderNumber
        /// </summary>
        public SqlColumn OrderNumber { get {return Column("order_number");} }
        /// <summary>
        /// Definicja kolumny ExpirationDate
        /// </summary>
        public SqlColumn ExpirationDate { get {return Column("expiration_date");} }
        /// <summary>
        /// Definicja kolumny RealizationDate
        /// </summary>
        public SqlColumn RealizationDate { get {return Column("realization_date");} }
        /// <summary>
        /// Definicja kolumny StatusId
        /// </summary>
        public SqlColumn StatusId { get {return Column("status_id");} }
        /// <summary>
        /// Definicja kolumny SourceId
        /// </summary>
        public SqlColumn SourceId { get {return Column("source_id");} }
        
		/// <summary>
		/// Wyrażenie określające czy rekord jest oznaczony jako Zarezerwowane
		/// </summary>
		public SqlExpression IsReserved { get { return SqlExpression.IsBitOn(Flag, 0);} }
		}
}
