using System;
using System.Collections.Generic;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Collections;
using TalteZa.Data;
using TalteZa.Entities.Core;
using TalteZa.Modules.Documents.Logic;

namespace TalteZa.Entities
{
    /// <summary>
    /// Pozycja dokumentu
    /// </summary>
    [Table("tb_document_position", Schema = "main")]
    public class DocumentPosition : LogicEntity, ILogicEntityWithUserFields
    {
        /// <summary>
        /// Id pozycji
        /// </summary>
        [Key]
        [Column("id")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        /// <summary>
        /// Pozycja brudnopisu (otwierana z listy pozycji brudnopisu)
        /// </summary>
        public bool IsDraftPosition { get; set; }

        /// <summary>
        /// Zestaw flag
        /// </summary>
        [Column("flag")]
        public int Flag { get; set; }

        /// <summary>
        /// ID dokumentu
        /// </summary>
        [Column("document_id")]
        public int DocumentId { get; set; }

        /// <summary>
        /// ID artykułu
        /// </summary>
        [Column("article_id")]
        public int ArticleId { get; set; }

        /// <summary>
        /// Nazwa towaru
        /// </summary>
        [Column("name")]
        public string Name { get; set; }

        /// <summary>
        /// Ilość
        /// </summary>
        [Column("quantity")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Id jednostki
        /// </summary>
        [Column("unit_id")]
        public int UnitId { get; set; }

        /// <summary>
        /// Cena netto bazowa
        /// </summary>
        [Column("net_base_price")]
        public decimal NetBasePrice { get; set; }

        /// <summary>
        /// Procent rabatu
        /// </summary>
        [Column("discount_percent")]
        public decimal DiscountPercent { get; set; }

        /// <summary>
        /// Procent stawki podatku VAT
        /// </summary>
        [Column("vat_rate_percent")]
        public decimal VatRatePercent { get; set; }

        /// <summary>
        /// Cena netto w walucie systemowej
        /// </summary>
        [Column("net_price")]
        public decimal NetPrice { get; set; }

        /// <summary>
        /// Cena brutto w walucie systemowej
        /// </summary>
        [Column("gross_price")]
        public decimal GrossPrice { get; set; }

        /// <summary>
        /// Cena netto w walucie dokumentu
        /// </summary>
        [Column("net_price_document_currency")]
        public decimal NetPriceDocumentCurrency { get; set; }

        /// <summary>
        /// Cena brutto w walucie dokumentu
        /// </summary>
        [Column("gross_price_document_currency")]
        public decimal GrossPriceDocumentCurrency { get; set; }

        /// <summary>
        /// Wartość netto w walucie systemowej
        /// </summary>
        [Column("net_value")]
        public decimal NetValue { get; set; }

        /// <summary>
        /// Wartość brutto w walucie systemowej
        /// </summary>
        [Column("gross_value")]
        public decimal GrossValue { get; set; }

        /// <summary>
        /// Wartość netto w walucie dokumentu
        /// </summary>
        [Column("net_value_document_currency")]
        public decimal NetValueDocumentCurrency { get; set; }

        /// <summary>
        /// Wartość brutto w walucie dokumentu
        /// </summary>
        [Column("gross_value_document_currency")]
        public decimal GrossValueDocumentCurrency { get; set; }

        /// <summary>
        /// ID waluty
        /// </summary>
        [Column("currency_id")]
        public int CurrencyId { get; set; }

        /// <summary>
        /// Kurs waluty
        /// </summary>
        [Column("currency_exchange")]
        public decimal CurrencyExchange { get; set; }

        /// <summary>
        /// Numer seryjny towaru
        /// </summary>
        [Column("serial_number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Numer zamówienia
        /// </summary>
        [Column("order_number")]
        public string OrderNumber { get; set; }

        /// <summary>
        /// Data ważności
        /// </summary>
        [Column("expiration_date")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Data realizacji
        /// </summary>
        [Column("realization_date")]
        public DateTime? RealizationDate { get; set; }

        /// <summary>
        /// Data realizacji u klienta
        /// </summary>
        public DateTime? ClientRealizationDate { get; set; }

        /// <summary>
        /// Status pozycji
        /// </summary>
        [Column("status_id")]
        public int? StatusId { get; set; }

        /// <summary>
        /// Id źródła
        /// </summary>
        [Column("source_id")]
        public int? SourceId { get; set; }

        /// <summary>
        /// Opis
        /// </summary>
        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Cena netto bazowa z dokumentu
        /// </summary>
        public decimal NetBasePriceDocumentCurrency { get; set; }

        /// <summary>
        /// Cena brutto bazowa
        /// </summary>
        public decimal GrossBasePrice { get { return PriceHelper.GetGrossPrice(NetBasePrice, VatRatePercent); } }

        /// <summary>
        /// Czy pozycja jest zarezerwowana
        /// </summary>
        public bool IsReserved
        {
            get
            {
                return GetIsReserved(Flag);
            }

            set
            {
                Flag = SetIsReserved(Flag, value);
            }
        }

        public static bool GetIsReserved(int flag)
        {
            return flag.FlagGetBit(0);
        }

        public static int SetIsReserved(int flag, bool value)
        {
            return flag.FlagSetBit(0, value);
        }

        /// <inheritdoc />
        public override Allaren.API.DTO.TypDanychRekordu GetDataType()
        {
            return Allaren.API.DTO.TypDanychRekordu.DokHandlowyPozycja;
        }

        /// <inheritdoc/>
        public IList<UserFieldValue> UserFields { get; set; }

        public override string ToString()
        {
            return DataHelper.FirstNotNullOrEmpty(new[] { Name, SerialNumber }) ?? string.Empty;
        }
    }
}
