/*
 * Queries clients from the database stored on the device, using the SQL builder. It provides a
 * filtered and limited client list, the seller and buyer data needed on documents, and client
 * names. When clients are deleted, it also deletes their dependent person and individual-price
 * rows. GetClientList first adds the selected columns and collects search rules for them, then
 * adds the group, search and context filters, and finally applies ordering and the row limit.
 * GetPaymentInfo combines up to two of three local queries, choosing them by document direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using ELMEVEX.UI;
using Vendo.API.DTO.CRM;
using TalteZa.Data.Helpers;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Logic.Models;
using TalteZa.Models.CRM;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium kontrahentów zapisanych we wnętrzu urządzenia.
    /// </summary>
    public class ClientOfflineRepository : OfflineRepository<Client, ClientTable>, IClientRepository, IDisplayRepository<Client>
    {

        /// <summary>
        /// Zwraca listę kontrahentów spełniających zadane kryteria.
        /// </summary>
        public IList<ClientListItemModel> GetClientList(string searchFilter = null, ClientListFilter filter = null, ClientListCondition condition = null)
        {
            // Each AddToSearchFilter call below adds its column to this list. The list is used
            // only when a non-blank search text is supplied.
            var searchFilterRules = new List<SqlSearchFilerRule>();

            var select = new SqlQuerySelect();
            var table = select.From.Add<ClientTable>();

            select.Select.Add(table.Id, nameof(ClientListItemModel.Id));

            // Each searchable column is registered with the "Lower" argument, so one search text
            // is checked against code, name, NIP and address fields together.
            select.Select.Add(table.Code, nameof(ClientListItemModel.Code)).AddToSearchFilter(searchFilterRules, "Lower");
            select.Select.Add(table.Name, nameof(ClientListItemModel.Name)).AddToSearchFilter(searchFilterRules, "Lower");
            select.Select.Add(table.Nip, nameof(ClientListItemModel.Nip)).AddToSearchFilter(searchFilterRules, "Lower");
            // NipInner is the NIP with hyphens and spaces removed, so a search for "1234567890"
            // can match a stored "123-456-78-90".
            select.Select.Add(new SqlExpressionWithAlias(SqlFunction.Replace(SqlFunction.Replace(table.Nip, SqlExpression.Argument("-"), SqlExpression.Argument("")), SqlExpression.Argument(" "), SqlExpression.Argument("")), "NipInner")).AddToSearchFilter(searchFilterRules, "Lower");
            select.Select.Add(table.AddressCity, nameof(ClientListItemModel.AddressCity)).AddToSearchFilter(searchFilterRules, "Lower");
            select.Select.Add(table.AddressStreet, nameof(ClientListItemModel.AddressStreet)).AddToSearchFilter(searchFilterRules, "Lower");
            select.Select.Add(table.AddressBuildingNumber, nameof(ClientListItemModel.AddressBuildingNumber)).AddToSearchFilter(searchFilterRules, "Lower");
            select.Select.Add(table.AddressApartmentNumber, nameof(ClientListItemModel.AddressApartmentNumber)).AddToSearchFilter(searchFilterRules, "Lower");

            // Group filtering compares KindId and applies only when filter.Group has a value.
            if (filter is object)
            {
                if (filter.Group is object)
                {
                    select.Where.AddEquals(table.KindId, SqlExpression.Argument(filter.Group.Value));
                }
            }

            // A null, empty or whitespace-only search text adds no condition.
            if (!string.IsNullOrWhiteSpace(searchFilter))
            {
                select.Where.Add(SqlExpression.SearchFilter(searchFilter, searchFilterRules));
            }

            if (condition is object)
            {

                // The switch runs for SprzedazMiejscaPrzeznaczenia even without a client. Other
                // context types need ClientId, and any type not handled below adds no filter.
                if (condition.ContextType is object &&
                    (condition.ContextType == KlientZapytanieKontekstTryb.SprzedazMiejscaPrzeznaczenia || condition.ClientId != null))
                {
                    switch (condition.ContextType.Value)
                    {
                        // Zapytanie w ramach miejsca przeznaczenia
                        case KlientZapytanieKontekstTryb.SprzedazMiejscaPrzeznaczenia:
                            // This Status restriction applies only when the
                            // ClientDeliveryPlaceLimitedUse setting is on.
                            if (SettingsManager.Current.ClientDeliveryPlaceLimitedUse)
                            {
                                // Odfiltruj miejsca przeznaczenia
                                select.Where.AddNotEquals(table.Status, SqlExpression.Argument(3));
                            }
                            break;

                        // Zapytanie w ramach miejsca przeznaczenia kontrahenta
                        case KlientZapytanieKontekstTryb.KontrahentMiejscaPrzeznaczenia:
                            if (condition.ClientId != null)
                            {
                                // This Status condition is combined by AND with the OR condition
                                // below.
                                if (SettingsManager.Current.DefaultRecipientsAmongDeliveryPlaces)
                                {
                                    // Pozostaw tylko miejsca przeznaczenia
                                    select.Where.AddEquals(table.Status, SqlExpression.Argument(3));
                                }

                                // A row is kept if it is paid for by the client, is the client
                                // itself, or is the receiver recorded on the client's own row. For
                                // example, for client 10 whose receiver_id is 20, the rows kept
                                // are those with PayerId 10, row 10 and row 20.
                                select.Where.Add(SqlExpression.Or(
                                    SqlExpression.AreEquals(table.PayerId, SqlExpression.Argument(condition.ClientId.Value)),
                                    SqlExpression.AreEquals(table.Id, SqlExpression.Argument(condition.ClientId.Value)),
                                    SqlExpression.LiteralConditionExpression("{0} IN (SELECT kodb.receiver_id FROM tb_client AS kodb WHERE kodb.id={1})", table.Id, SqlExpression.Argument(condition.ClientId.Value))));
                            }
                            break;
                    }
                }
            }

            // Results are sorted by code and capped at the ClientsListLimit setting, so more
            // matches than the limit are cut off.
            select.OrderBy.Add(table.Code);

            select.Limit = SettingsManager.Current.ClientsListLimit;

            return new DbCursorList<ClientListItemModel>(DbManager.CursorManager.CreateCursor(select), true);
        }

        /// <summary>
        /// Zwraca listę zaległości dla podanego kontrahenta.
        /// </summary>
        public IList<ClientLiabialitiesItemModel> GetLiabilitiesList(int clientId)
        {
            return ClientListHelper.GetLiabilitiesList(clientId);
        }

        /// <summary>
        /// Zwraca zestaw danych kontrahenta (kontrahenta, płatnika, odbiorcy).
        /// </summary>
        public (ClientDocumentInfo SellerInfo, ClientDocumentInfo BuyerInfo) GetPaymentInfo(int clientID, bool isBuyer)
        {
            // Each column alias matches a ClientDocumentInfo property name, so the result maps by
            // name. Address is not selected and is built by the resolver below.
            ClientDocumentInfo GetClient()
            {
                // Dane kontrahenta
                var select = new SqlQuerySelect();
                var table = select.From.Add<ClientTable>();
                select.Select.Add(table.Id, "ID");
                select.Select.Add(table.Name, "Name");
                select.Select.Add(table.Nip, "Nip");
                select.Select.Add(table.AddressStreet, "AddressStreet");
                select.Select.Add(table.AddressBuildingNumber, "AddressBuildingNumber");
                select.Select.Add(table.AddressApartmentNumber, "AddressApartmentNumber");
                select.Select.Add(table.AddressCity, "AddressCity");
                select.Select.Add(table.AddressZipOrPostalCode, "AddressPostalCode");
                select.Select.Add(table.PriceGroupId, "PriceGroupID");
                select.Select.Add(table.PaymentFormId, "PaymentFormID");
                select.Select.Add(table.PaymentPeriod, "PaymentPeriod");
                select.Select.Add(table.CurrencyId, "CurrencyID");
                select.Select.Add(table.IsCertificated, "IsCertificated");

                select.Where.AddEquals(table.Id, SqlExpression.Argument(clientID));
                select.Limit = 1;

                return DbManager.Execute<ClientDocumentInfo>(select,
                    new QueryObjectResultPropertyResolver((property, data) =>
                    {
                        // Address is built from street and building number joined by a space, then
                        // from that and the apartment number joined by "/", with empty parts
                        // skipped. For example, "Polna", "5" and "2" give "Polna 5/2", and with no
                        // apartment the result is "Polna 5". The resolver returns null for every
                        // other property.
                        if (property.Name == nameof(ClientDocumentInfo.Address))
                        {
                            return DataHelper.JoinWithoutNullOrEmpty("/", 
                                DataHelper.JoinWithoutNullOrEmpty(" ", data.GetValue<string>("AddressStreet"), data.GetValue<string>("AddressBuildingNumber")), 
                                data.GetValue<string>("AddressApartmentNumber"));
                        }
                        return null;
                    })).FirstOrDefault();
            }

            // Reads the payer columns stored on the client's own row. Because PayerId must not be
            // null, a client without a payer yields null.
            ClientDocumentInfo GetPayer()
            {
                var select = new SqlQuerySelect();
                var table = select.From.Add<ClientTable>();
                select.Select.Add(table.PayerId, "ID");
                select.Select.Add(table.PayerName, "Name");
                select.Select.Add(table.PayerNip, "Nip");
                select.Select.Add(table.PayerAddress, "Address");
                select.Select.Add(table.PayerAddressCity, "AddressCity");
                select.Select.Add(table.PayerAddressPostalCode, "AddressPostalCode");
                select.Select.Add(table.PayerPriceGroupId, "PriceGroupID");
                select.Select.Add(table.PayerPaymentFormId, "PaymentFormID");
                select.Select.Add(table.PayerPaymentPeriod, "PaymentPeriod");
                select.Select.Add(table.PayerCurrencyId, "CurrencyID");

                select.Where.AddEquals(table.Id, SqlExpression.Argument(clientID));
                select.Where.AddIsNotNull(table.PayerId);
                select.Limit = 1;
                return DbManager.Execute<ClientDocumentInfo>(select).FirstOrDefault();
            }

            // Reads the receiver columns stored on the client's row. A client with no ReceiverId
            // yields null.
            ClientDocumentInfo GetReceiver()
            {
                // Dane odbiorcy
                var select = new SqlQuerySelect();
                var table = select.From.Add<ClientTable>();
                select.Select.Add(table.ReceiverId, "ID");
                select.Select.Add(table.ReceiverName, "Name");
                select.Select.Add(table.ReceiverNip, "Nip");
                select.Select.Add(table.ReceiverAddress, "Address");
                select.Select.Add(table.ReceiverAddressCity, "AddressCity");
                select.Select.Add(table.ReceiverAddressPostalCode, "AddressPostalCode");

                select.Where.AddEquals(table.Id, SqlExpression.Argument(clientID));
                select.Where.AddIsNotNull(table.ReceiverId);
                select.Limit = 1;
                return DbManager.Execute<ClientDocumentInfo>(select).FirstOrDefault();
            }

            // For sales the pair is (client, receiver); for purchases it is (payer, client).
            // Either element may be null when the matching row or link is missing.
            if (isBuyer)
            {
                // W dokumentach sprzedaży

                // Dane kontrahenta
                var client = GetClient();

                // Dane odbiorcy
                var receiver = GetReceiver();

                return (client, receiver);
            }
            else
            {
                // W dokumentach zakupu

                var payer = GetPayer();

                // Dane kontrahenta
                var client = GetClient();

                return (payer, client);
            }
        }

        /// <summary>
        /// Zwraca nazwę kontrahenta.
        /// </summary>
        public Client[] GetDisplays(params object[] keys) => keys.Select(x => Get(x)).Where(x => x != null).ToArray();

        /// <summary>
        /// Looks up the client by Id and reads at most one Name value as a scalar.
        /// </summary>
        public string GetName(int clientId)
        {
            var select = new SqlQuerySelect();
            var table = select.From.Add<ClientTable>();
            select.Select.Add(table.Name);
            select.Where.Add(SqlExpression.AreEquals(table.Id, SqlExpression.Argument(clientId)));
            select.Limit = 1;

            return DbManager.ExecuteScalar<string>(select);
        }

        /// <summary>
        /// Looking up a client by NIP and REGON is not supported by this repository.
        /// </summary>
        public Client FindByIdentityService(string nip, string regon)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes client persons linked by default_client_id and individual prices linked by
        /// client_id. With except set, the rows deleted are those whose id is not among the keys.
        /// </summary>
        protected override void OnDeletedList(int[] keys, bool except = false)
        {
            var query1 = new SqlQueryDelete("tb_client_person");
            var query2 = new SqlQueryDelete("tb_individual_price");

            // When keys is null or empty, no condition is added, so every row of both tables is
            // deleted.
            if (keys?.Length > 0)
            {
                var condition1 = SqlExpression.In(query1.From.Column("default_client_id"), keys);
                var condition2 = SqlExpression.In(query2.From.Column("client_id"), keys);

                if (except)
                {
                    query1.Where.Add(SqlExpression.Not(condition1));
                    query2.Where.Add(SqlExpression.Not(condition2));
                }
                else
                {
                    query1.Where.Add(condition1);
                    query2.Where.Add(condition2);
                }
            }

            // Both deletes run on one link, persons first and then prices.
            using (var link = CreateLink())
            {
                link.ExecuteNonQuery(query1);
                link.ExecuteNonQuery(query2);
            }
        }
    }
}
