using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Collections;
using TalteZa.Data;
using TalteZa.Entities.Core;


namespace TalteZa.Entities
{
    /// <summary>
    /// Dokument
    /// </summary>
    [Table("tb_document", Schema = "main")]
    public class Document : LogicEntity, ILogicEntityWithUserFields
    {
        /// <summary>
        /// Numer bitu Flag oznaczającego, że podane ceny są cenami brutto
        /// </summary>
        public const int IsGrossIssuedFlagBit = 0;

        /// <summary>
        /// Numer bitu Flag oznaczającego, że dokument jest zamknięty
        /// </summary>
        public const int IsClosedFlagBit = 1;

        /// <summary>
        /// Numer bitu Flag oznaczającego, że VAT obliczany jest na podstawie pozycji
        /// </summary>
        public const int VatCalculatedWithPositionsSumFlagBit = 2;

        /// <summary>
        /// Id dokumentu
        /// </summary>
        [Key]
        [Column("id")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        /// <summary>
        /// Zestaw flag
        /// </summary>
        [Column("flag")]
        public int Flag { get; set; }

        /// <summary>
        /// Pełen numer
        /// </summary>
        [Column("full_number")]
        public string FullNumber { get; set; }

        /// <summary>
        /// Pozanumerowy numer
        /// </summary>
        [Column("strange_number")]
        public string StrangeNumber { get; set; }

        /// <summary>
        /// Numer z dokumentu zamawiającego
        /// </summary>
        [Column("order_number")]
        public string OrderNumber { get; set; }

        /// <summary>
        /// ID numer
        /// </summary>
        [Column("number")]
        public int? Number { get; set; }

        /// <summary>
        /// Seria
        /// </summary>
        [Column("series")]
        public string Series { get; set; }

        /// <summary>
        /// Rok
        /// </summary>
        [Column("year")]
        public int? Year { get; set; }

        /// <summary>
        /// Przedrostek
        /// </summary>
        [Column("prefix")]
        public string Infix { get; set; }

        /// <summary>
        /// Data wystawienia
        /// </summary>
        [Column("date1")]
        public DateTime Date1 { get; set; }

        /// <summary>
        /// Data sprzedaży
        /// </summary>
        [Column("date2")]
        public DateTime Date2 { get; set; }

        /// <summary>
        /// Data płatności
        /// </summary>
        [Column("payment_date")]
        public DateTime PaymentDate { get; set; }

        /// <summary>
        /// Wartość netto
        /// </summary>
        [Column("net_value")]
        public decimal NetValue { get; set; }

        /// <summary>
        /// Wartość netto w walucie systemowej
        /// </summary>
        [Column("net_value_main_currency")]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public decimal NetValueMainCurrency { get; set; }

        /// <summary>
        /// Wartość brutto
        /// </summary>
        [Column("gross_value")]
        public decimal GrossValue { get; set; }

        /// <summary>
        /// Wartość podatku VAT
        /// </summary>
        [Column("vat_value")]
        public decimal VatValue { get; set; }

        /// <summary>
        /// Wartość zapłaty
        /// </summary>
        [Column("paid_value")]
        public decimal PaidValue { get; set; }

        /// <summary>
        /// Rodzaj dokumentu
        /// </summary>
        [Column("kind_id")]
        public int KindId { get; set; }

        /// <summary>
        /// Rodzaj dokumentu konwertowany do enuma
        /// </summary>
        public EDocumentKind EKindId { get { return (EDocumentKind)KindId; } set { KindId = (int)value; } }

        /// <summary>
        /// Rodzaj dokumentu magazynowego, na który będzie zrealizowany dokument
        /// </summary>
        [Column("realization_document_kind_id")]
        public int? RealizationDocumentKindId { get; set; }

        /// <summary>
        /// ID Magazynu
        /// </summary>
        [Column("warehouse_id")]
        public int WarehouseId { get; set; }

        /// <summary>
        /// ID magazynu źródłowego
        /// </summary>
        public int? Warehouse2Id { get; set; }

        /// <summary>
        /// ID oddziału
        /// </summary>
        [Column("branch_id")]
        public int BranchId { get; set; }

        /// <summary>
        /// ID kontrahenta
        /// </summary>
        [Column("buyer_client_id")]
        public int? BuyerClientId { get; set; }

        /// <summary>
        /// ID kontrahenta odbiorcy
        /// </summary>
        [Column("receiver_client_id")]
        public int? ReceiverClientId { get; set; }

        /// <summary>
        /// ID formy płatności
        /// </summary>
        [Column("payment_form_id")]
        public int PaymentFormId { get; set; }

        /// <summary>
        /// ID cennika
        /// </summary>
        [Column("price_group_id")]
        public int PriceGroupId { get; set; }

        /// <summary>
        /// ID waluty
        /// </summary>
        [Column("currency_id")]
        public int CurrencyId { get; set; }

        /// <summary>
        /// Kurs walutowy
        /// </summary>
        [Column("currency_exchange")]
        public decimal CurrencyExchange { get; set; }

        /// <summary>
        /// ID handlowca
        /// </summary>
        [Column("trader_id")]
        public int TraderId { get; set; }

        /// <summary>
        /// ID dokumentu podwyższenia/obniżenia cen (opcjonalne)
        /// </summary>
        [Column("price_correction_id")]
        public int? PriceCorrectionId { get; set; }

        /// <summary>
        /// ID powiązanego zamówienia klienta (w przypadku fakturowania RW)
        /// </summary>
        [Column("order_id")]
        public int? OrderId { get; set; }

        /// <summary>
        /// Status dokumentu
        /// </summary>
        [Column("status_id")]
        public override int? StatusId { get; set; }

        /// <summary>
        /// Opis
        /// </summary>
        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Id zdarzenia w kalendarzu CRM
        /// </summary>
        public int? EventId { get; set; }

        /// <summary>
        /// Eksportowość dokumentu (podrodzaj rodzaju dokumentu)
        /// </summary>
        public int Subkind { get; set; }

        #region Elementy referencyjne

        /// <summary>
        /// Nazwa kontrahenta
        /// </summary>
        [Column("buyer_client_name")]
        public string BuyerClientName { get; set; }

        /// <summary>
        /// Nip kontrahenta
        /// </summary>
        [Column("buyer_client_nip")]
        public string BuyerClientNip { get; set; }

        /// <summary>
        /// Adres kontrahenta pełny
        /// </summary>
        [Column("buyer_client_address")]
        public string BuyerClientAddress { get; set; }

        /// <summary>
        /// Miasto kontrahenta
        /// </summary>
        [Column("buyer_client_address_city")]
        public string BuyerClientAddressCity { get; set; }

        /// <summary>
        /// Kod pocztowy kontrahenta
        /// </summary>
        [Column("buyer_client_address_zip_or_postal_code")]
        public string BuyerClientAddressPostalCode { get; set; }

        /// <summary>
        /// Nazwa odbiorcy
        /// </summary>
        [Column("receiver_client_name")]
        public string ReceiverClientName { get; set; }

        /// <summary>
        /// Nip odbiorcy
        /// </summary>
        [Column("receiver_client_nip")]
        public string ReceiverClientNip { get; set; }

        /// <summary>
        /// Adres odbiorcy pełny
        /// </summary>
        [Column("receiver_client_address")]
        public string ReceiverClientAddress { get; set; }

        /// <summary>
        /// Miasto odbiorcy
        /// </summary>
        [Column("receiver_client_address_city")]
        public string ReceiverClientAddressCity { get; set; }

        /// <summary>
        /// Kod pocztowy odbiorcy
        /// </summary>
        [Column("receiver_client_address_zip_or_postal_code")]
        public string ReceiverClientAddressPostalCode { get; set; }

        #endregion

        /// <summary>
        /// Data realizacji
        /// </summary>
        public DateTime? Date3 { get; set; }

        /// <summary>
        /// Czy ustawiono zarówno nabywcę, jak i odbiorcę
        /// </summary>
        public bool AreClientsSet
        {
            get
            {
                return BuyerClientId.HasValue && ReceiverClientId.HasValue;
            }
        }

        /// <summary>
        /// Czy podane ceny są liczone jako brutto
        /// </summary>
        public bool IsGrossIssued
        {
            get
            {
                return GetIsGrossIssued(Flag);
            }

            set
            {
                Flag = SetIsGrossIssued(Flag, value);
            }
        }

        /// <summary>
        /// Czy dokument jest zamknięty
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return GetIsClosed(Flag);
            }

            set
            {
                Flag = SetIsClosed(Flag, value);
            }
        }

        /// <summary>
        /// Czy VAT jest obliczany na podstawie pozycji
        /// </summary>
        public bool VatCalculatedWithPositionsSum
        {
            get
            {
                return GetVatCalculatedWithPositionsSum(Flag);
            }

            set
            {
                Flag = SetVatCalculatedWithPositionsSum(Flag, value);
            }
        }

        /// <summary>
        /// Pobiera czy ceny w dokumencie są liczone jako brutto
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static bool GetIsGrossIssued(int flag)
        {
            return flag.FlagGetBit(IsGrossIssuedFlagBit);
        }

        /// <summary>
        /// Ustawia Czy ceny w dokumencie sa liczone jako brutto
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int SetIsGrossIssued(int flag, bool value)
        {
            return flag.FlagSetBit(IsGrossIssuedFlagBit, value);
        }

        /// <summary>
        /// Pobiera czy dokument jest zamknięty
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static bool GetIsClosed(int flag)
        {
            return flag.FlagGetBit(IsClosedFlagBit);
        }

        /// <summary>
        /// Ustawia Czy dokument jest zamknięty
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int SetIsClosed(int flag, bool value)
        {
            return flag.FlagSetBit(IsClosedFlagBit, value);
        }

        /// <summary>
        /// Pobiera czy VAT jest obliczany na podstawie pozycji
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static bool GetVatCalculatedWithPositionsSum(int flag)
        {
            return flag.FlagGetBit(VatCalculatedWithPositionsSumFlagBit);
        }

        /// <summary>
        /// Ustawia czy VAT jest obliczany na podstawie pozycji
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int SetVatCalculatedWithPositionsSum(int flag, bool value)
        {
            return flag.FlagSetBit(VatCalculatedWithPositionsSumFlagBit, value);
        }

        public static bool CanWrite(Document document)
        {
            return (AppContext.IsOnline || !document.IsInVendo()) && !document.IsClosed || IsDraft(document);
        }

        public static bool IsDraft(Document document)
        {
            return document.EKindId == EDocumentKind.Draft;
        }

        public static bool IsOffer(Document document)
        {
            return document.EKindId == EDocumentKind.Offer;
        }

        public static bool IsOrder(Document document)
        {
            return document.EKindId == EDocumentKind.Order;
        }

        public static EDocumentKindGroup GetDocumentKindGroup(EDocumentKind kind)
        {
            if (kind.In(EDocumentKind.Invoice, EDocumentKind.Receipt, EDocumentKind.Offer, EDocumentKind.Order,
                EDocumentKind.ProformaInvoice, EDocumentKind.NotificationOfIssue, EDocumentKind.Draft))
            {
                return EDocumentKindGroup.Sale;
            }
            else if (kind.In(EDocumentKind.OwnOrder, EDocumentKind.NotificationOfReception, EDocumentKind.Cost))
            {
                return EDocumentKindGroup.Purchase;
            }
            else if (kind.In(EDocumentKind.ExternalIssue, EDocumentKind.InternalIssue, EDocumentKind.ExternalReception,
                EDocumentKind.InternalReception, EDocumentKind.InterWarehouseShift, EDocumentKind.InternalOrderMinus))
            {
                return EDocumentKindGroup.Warehouse;
            }
            else
            {
                throw new NotSupportedException($@"Typ dokumentu {InsertSpaceBeforeUpperCase(kind.ToString())} nie jest obsługiwany w TalteZa");
            }
        }

        /// <summary>
        /// Wstawia spację przed każdą wielką literą (poza pierwszą i tymi poprzedzonymi spacją)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string InsertSpaceBeforeUpperCase(string str)
        {
            var builder = new StringBuilder();
            char previous = '\0';
            foreach (char current in str)
            {
                if (char.IsUpper(current) && builder.Length != 0 && previous != ' ')
                {
                    builder.Append(' ');
                }

                builder.Append(current);
                previous = current;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Czy można dodawać płatność do dokumentu
        /// </summary>
        public bool CanAddPayment
        {
            get
            {
                var paymentForm = DbDictionaries.GetPaymentForm(PaymentFormId);
                if (paymentForm == null)
                {
                    return false;
                }

                return (GrossValue - PaidValue != 0) && paymentForm.IsLikeCash && EKindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt) &&
                    (EKindId != EDocumentKind.Invoice || (int)(PaymentDate - Date1).TotalDays == 0);
            }
        }

        public override string ToString()
        {
            return DataHelper.FirstNotNullOrEmpty(new[] { FullNumber, Number.ToString(), StrangeNumber }) ?? string.Empty;
        }

        #region ILogicEntityWithUserFields

        /// <inheritdoc/>
        public IList<UserFieldValue> UserFields { get; set; }

        #endregion

        /// <inheritdoc />
        public override Allaren.API.DTO.TypDanychRekordu GetDataType()
        {
            return Allaren.API.DTO.TypDanychRekordu.DokHandlowy;
        }

        /// <inheritdoc />
        public override int? GetKind()
        {
            return KindId;
        }
    }
}
