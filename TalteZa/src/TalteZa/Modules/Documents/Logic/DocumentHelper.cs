/*
 * Builds new document entities and their positions, taking defaults from the current settings, the
 * user profile and dictionary lookups, and fills buyer and receiver data from a client's payment
 * info. CreateDocument hands off to UpdateDocumentPaymentInfo when a client is given.
 * CreatePosition needs a document that already has an Id. The remaining helpers give display names
 * for document kinds, the warehouse lists for source and destination pickers, and the number
 * pattern for invoices and receipts, whose infix goes through the ResolveMacro placeholders.
 * ToVisibleOnCardDocumentPositions drops header-style rows from a position list and renumbers the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.Dokumenty;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Logic.Models;
using TalteZa.Modules.Articles;
using TalteZa.Resources;
using TalteZa.UI.Lists;
using TalteZa.Models.Documents;
using Allaren.Logic;
using ELMEVEX.Utils;
using Allaren.UI;

namespace TalteZa.Modules.Documents.Logic
{
    public static class DocumentHelper
    {
        /// <summary>
        /// Returns an unsaved document with today's date in all three date fields and currency id 1
        /// at rate 1. The warehouse is the kind's configured default, or the general warehouse
        /// setting when the kind has none. TraderId reads the profile user id through .Value, so
        /// the profile must carry one.
        /// </summary>
        public static Entities.Document CreateDocument(
            EDocumentKind kindId,
            int? clientID = null,
            int? eventID = null,
            int? orderId = null,
            bool isbuyer=true)
        {
            var date = DateTime.Now.Date;

            var document = new Entities.Document
            {
                Date1 = date,
                Date2 = date,
                PaymentDate = date,

                EKindId = kindId,
                WarehouseId = SettingsManager.Current.GetDefaultWarehouseForDocumentKind(kindId) ?? SettingsManager.Current.WarehouseId,
                BranchId = SettingsManager.Current.BranchId,
                TraderId = ProfileManager.Instance.Profile.AllarenUserID.Value,
                CurrencyId = 1,
                CurrencyExchange = 1m,

                OrderId = orderId,
                EventId = eventID,
            };

            // For an order, the realization kind is set only when the configured value is one of
            // the values the kind allows in RealizationBy. Otherwise it stays at its default.
            if (kindId == EDocumentKind.Order)
            {
                var defaultRealizationKindId = SettingsManager.Current.ForeignOrdersRealizationBy;
                if (defaultRealizationKindId != null)
                {
                    var kind = DbDictionaries.GetDocumentKind((int) kindId);
                    // Comparing with true makes a missing kind or a missing RealizationBy list
                    // count as no match instead of throwing.
                    if (kind?.RealizationBy?.Contains(SettingsManager.Current.ForeignOrdersRealizationBy.Value) == true)
                    {
                        document.RealizationDocumentKindId = SettingsManager.Current.ForeignOrdersRealizationBy.Value;
                    }
                }
            }

            // With no client, the payment form is the first form in the dictionary, or 0 when the
            // dictionary has none, and the price group is the kind's default.
            if (clientID == null)
            {
                document.PaymentFormId = DbDictionaries.GetPaymentForms().FirstOrDefault()?.Id ?? 0;
                document.PriceGroupId = DbDictionaries.GetDocumentKind(document.KindId).DefaultPriceGroupID;
            }
            else
            {
                // With a client, the buyer and receiver fields, price group, payment form, payment
                // date and currency all come from that client's payment info.
                UpdateDocumentPaymentInfo(document, clientID.Value, isbuyer);
            }

            return document;
        }

        /// <summary>
        /// Starts a one-unit position for an article on an existing document. The document must
        /// have an Id, because both the article lookup and the template lookup are keyed on it.
        /// </summary>
        public static Entities.DocumentPosition CreatePosition(Entities.Document document, int articleId)
        {
            Guard.ArgumentNotNull(document, nameof(document));
            Guard.ArgumentNotNull(document.Id, nameof(document.Id));

            // A draft while online asks for the article info with no document id. Every other case
            // passes the document's id.
            var info = UnitOfWork.Instance.DocumentPositionRepository
                .GetArticleInfo(document.EKindId == EDocumentKind.Draft && UnitOfWork.Instance.IsOnline ? null : document.Id, articleId);

            var position = new Entities.DocumentPosition();

            // Non-draft documents start from the repository's template for this article, and
            // drafts start from a blank position. The assignments below overwrite every template
            // field they set.
            if (document.EKindId != EDocumentKind.Draft)
            {
                position = UnitOfWork.Instance.DocumentPositionRepository
                               .GetTemplate(document.Id.Value, articleId);
            }

            position.DocumentId = document.Id.Value;
            position.ArticleId = articleId;
            // Missing currency data falls back to id 1 at rate 1, the same defaults CreateDocument
            // uses.
            position.CurrencyId = info.CurrencyId ?? 1;
            position.CurrencyExchange = info.CurrencyExchange ?? 1m;
            position.VatRatePercent = (decimal)info.VatRatePercent;
            position.NetBasePrice = info.NetBasePrice;
            position.NetPrice = info.NetPrice;
            position.GrossPrice = info.GrossPrice;
            position.DiscountPercent = info.DiscountPercent;
            // With quantity 1, the net and gross values equal the unit prices copied just below.
            position.Quantity = 1;
            position.NetValue = info.NetPrice;
            position.GrossValue = info.GrossPrice;
            position.UnitId = info.UnitId;
            position.Name = info.Name;
            // Only orders reserve stock, and only when the reservation setting is on.
            position.IsReserved = document.EKindId == EDocumentKind.Order && SettingsManager.Current.ForeignOrdersWithReservation;

            return position;
        }

        /// <summary>
        /// Fills buyer and/or receiver data on the document from one client. isBuyer chooses which
        /// role the client fills and which side may fall back to the other's info.
        /// </summary>
        public static void UpdateDocumentPaymentInfo(Entities.Document entity, int clientId, bool isBuyer)
        {
            // Copies the buyer identity together with the client's price group and payment form,
            // and then derives the payment date and currency from them.
            void UpdateBuyerInfo(ClientDocumentInfo info)
            {
                entity.BuyerClientId = info.ID;
                entity.BuyerClientName = info.Name;
                entity.BuyerClientNip = info.Nip;
                entity.BuyerClientAddress = info.Address;
                entity.BuyerClientAddressCity = info.AddressCity;
                entity.BuyerClientAddressPostalCode = info.AddressPostalCode;
                entity.PriceGroupId = info.PriceGroupID;
                entity.PaymentFormId = info.PaymentFormID;

                // Payment date rules: an unknown form, or a cash-like or withdraw-like form, gives
                // today; a form marked as using the document date gives Date1; any other form
                // gives today plus PaymentPeriod days. For example, a 14-day period set on the
                // 10th gives the 24th.
                var paymentForm = DbDictionaries.GetPaymentForm(entity.PaymentFormId);
                if (paymentForm == null)
                {
                    entity.PaymentDate = DateTime.Now.Date;
                }
                else
                {
                    if (paymentForm.IsLikeCash || paymentForm.IsLikeWithdraw)
                    {
                        entity.PaymentDate = DateTime.Now.Date;
                    }
                    else if (paymentForm.IsPaymentDateAsDocumentDate)
                    {
                        entity.PaymentDate = entity.Date1;
                    }
                    else
                    {
                        entity.PaymentDate = DateTime.Now.Date.AddDays((double)info.PaymentPeriod);
                    }
                }

                // The currency changes only when the client has one. The rate is refreshed only
                // for an id above 0 whose currency has an exchange value, and otherwise the
                // previous rate stays.
                if (info.CurrencyID.HasValue)
                {
                    entity.CurrencyId = info.CurrencyID.Value;
                    if (entity.CurrencyId > 0)
                    {
                        var exchange = DbDictionaries.GetCurrency(entity.CurrencyId)?.Exchange;
                        if (exchange.HasValue)
                        {
                            entity.CurrencyExchange = exchange.Value;
                        }
                    }
                }
            }

            // The receiver gets only identity and address fields. Price group, payment form and
            // currency are never taken from it.
            void UpdateReceiverInfo(ClientDocumentInfo info)
            {
                entity.ReceiverClientId = info.ID;
                entity.ReceiverClientName = info.Name;
                entity.ReceiverClientNip = info.Nip;
                entity.ReceiverClientAddress = info.Address;
                entity.ReceiverClientAddressCity = info.AddressCity;
                entity.ReceiverClientAddressPostalCode = info.AddressPostalCode;
            }

            Guard.ArgumentNotNull(entity, nameof(entity));

            // Either half of the tuple may be null. The ?? fallbacks below let one side stand in
            // for the other.
            var (buyerInfo, receiverInfo) = UnitOfWork.Instance.ClientRepository
                .GetPaymentInfo(clientId, isBuyer);

            // Buyer mode: the buyer is always overwritten, and the receiver falls back to the
            // buyer's info when the client has no separate receiver.
            if (isBuyer)
            {
                UpdateBuyerInfo(buyerInfo);
                UpdateReceiverInfo(receiverInfo ?? buyerInfo);

                // The lookup entry is registered only for a separate receiver, not when the buyer
                // doubles as receiver.
                if (receiverInfo != null)
                {
                    ListLookupManager.Set(TypDanychRekordu.Trader, receiverInfo.ID, receiverInfo.Name);
                }
            }
            else
            {
                // Receiver mode: the receiver is always overwritten, but the buyer is filled only
                // when the document has none yet, so an existing buyer and its pricing are kept.
                UpdateReceiverInfo(receiverInfo ?? buyerInfo);

                if (!entity.BuyerClientId.HasValue)
                {
                    UpdateBuyerInfo(buyerInfo ?? receiverInfo);
                }

                if (buyerInfo != null)
                {
                    ListLookupManager.Set(TypDanychRekordu.Trader, buyerInfo.ID, buyerInfo.Name);
                }
            }

        }

        /// <summary>Positions carry a realization date on the documents whose fields give one (an order: Data realizacji, OrderFieldStatesHelper).</summary>
        public static bool SupportsRealizationDateOnPositions(EDocumentKind kind) => kind == EDocumentKind.Order;

        /// <summary>Positions carry the date at the client on the documents whose fields give one (an order: U klienta, OrderFieldStatesHelper).</summary>
        public static bool SupportsClientRealizationDateOnPositions(EDocumentKind kind) => kind == EDocumentKind.Order;

        /// <summary>
        /// Kinds not listed here fall back to the enum member's name.
        /// </summary>
        public static string GetKindName(EDocumentKind kind)
        {
            switch (kind)
            {
                case EDocumentKind.Draft: return Names.Draft;
                case EDocumentKind.NotificationOfReception: return Names.NotificationOfReception;
                case EDocumentKind.NotificationOfIssue: return Names.NotificationOfIssue;

                case EDocumentKind.Invoice: return Names.Invoice;
                case EDocumentKind.Receipt: return Names.Receipt;

                case EDocumentKind.Cost: return Names.Cost;
                case EDocumentKind.Offer: return Names.Offer;

                case EDocumentKind.Order: return Names.Order;
                case EDocumentKind.ExternalReception: return Names.ExternalReception;
                case EDocumentKind.InternalReception: return Names.InternalReception;
                case EDocumentKind.ExternalIssue: return Names.ExternalIssue;
                case EDocumentKind.InternalIssue: return Names.InternalIssue;
                case EDocumentKind.OwnOrder: return Names.OwnOrder;
                case EDocumentKind.ProformaInvoice: return Names.ProForma;
                case EDocumentKind.InterWarehouseShift: return Names.InterWarehouseShift;
                case EDocumentKind.InternalOrderMinus: return Names.InternalOrderMinus;
            }

            return kind.ToString();
        }

        /// <summary>
        /// Only an inter-warehouse shift limits sources to warehouses marked IsAvailable. Every
        /// other kind lists all warehouses.
        /// </summary>
        public static IList<Warehouse> GetSourceWarehouses(EDocumentKind kindId)
        {
            if (kindId == EDocumentKind.InterWarehouseShift)
            {
                return DbDictionaries.GetWarehouses().Cast<Warehouse>().Where(x => x.IsAvailable).ToList();
            }

            return DbDictionaries.GetWarehouses().Cast<Warehouse>().ToList();
        }

        /// <summary>
        /// Only InternalOrderMinus limits destinations to available warehouses. Every other kind
        /// lists all warehouses.
        /// </summary>
        public static IList<Warehouse> GetDestinationWarehouses(EDocumentKind kindId)
        {
            if (kindId == EDocumentKind.InternalOrderMinus)
            {
                return DbDictionaries.GetWarehouses().Cast<Warehouse>().Where(x => x.IsAvailable).ToList();
            }

            return DbDictionaries.GetWarehouses().Cast<Warehouse>().ToList();
        }


        /// <summary>
        /// Joins the configured offline infix and the extra one with "/" only when both are
        /// non-empty, so "A" and "B" give "A/B" and an empty first part with "B" gives "B". The
        /// result then goes through ResolveMacro, and an empty outcome is returned as null.
        /// </summary>
        public static string ResolveInfix(string additionalInfix = null)
        {
            var infix = SettingsManager.Current.DocumentsOfflineNumerationInfix;

            if (!string.IsNullOrEmpty(additionalInfix))
            {
                infix += (!string.IsNullOrEmpty(infix) ? "/" : "") + additionalInfix;
            }

            infix = ResolveMacro(infix);

            if (string.IsNullOrEmpty(infix))
            {
                return null;
            }

            return infix;
        }

        /// <summary>
        /// Uses the additional numeration infix from settings.
        /// </summary>
        public static string GenerateNumberPattern(EDocumentKind kindId)
        {
            return GenerateNumberPattern(kindId, ResolveInfix(SettingsManager.DocumentsNumerationAdditionalInfix));
        }
        /// <summary>
        /// Only invoices and receipts get a pattern; every other kind gets null.
        /// </summary>
        public static string GenerateNumberPattern(EDocumentKind kindId, string infix)
        {
            if (!kindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt))
            {
                return null;
            }

            var serie = SettingsManager.Current.DocumentSerie.Trim();
            var kind = DbDictionaries.GetDocumentKind((int)kindId);

            // The pattern is serie/infix/two-digit year/kind code, or the same without the infix
            // part. For example, serie "FV", infix "K1" and code "F" give "FV/K1/yy/F". A kind
            // missing from the dictionary leaves the code empty.
            if (string.IsNullOrEmpty(infix))
            {
                return $"{serie}/{DateTime.Now.Year % 100}/{kind?.Code}";
            }
            else
            {
                return $"{serie}/{infix}/{DateTime.Now.Year % 100}/{kind?.Code}";
            }
        }

        /// <summary>
        /// Replaces the known placeholders and upper-cases the result. For example,
        /// "{loginpracownika}/{miesiac}" with login "abc" in March becomes "ABC/03".
        /// </summary>
        private static string ResolveMacro(string macro)
        {
            if (macro.Contains("{idpracownika}"))
            {
                macro = macro.Replace("{idpracownika}", ProfileManager.Instance.Profile.AllarenUserID.ToString());
            }
            if (macro.Contains("{loginpracownika}"))
            {
                macro = macro.Replace("{loginpracownika}", ProfileManager.Instance.Profile.AllarenUserName);
            }
            if (macro.Contains("{idmagazynu}"))
            {
                macro = macro.Replace("{idmagazynu}", SettingsManager.Current.WarehouseId.ToString());
            }
            if (macro.Contains("{kodmagazynu}"))
            {
                var warehouseId = SettingsManager.Current.WarehouseId;
                var warehouse = DbDictionaries.GetWarehouse(warehouseId);

                // The warehouse-code placeholder needs the current warehouse to exist with a
                // non-empty code, and throws otherwise.
                if (string.IsNullOrEmpty(warehouse?.Code))
                    throw new Exception($"Nie znaleziono magazynu o id :{warehouseId}");

                macro = macro.Replace("{kodmagazynu}", warehouse.Code);
            }
            if (macro.Contains("{miesiac}"))
            {
                macro = macro.Replace("{miesiac}", DateTime.Now.Month.ToString("00"));
            }

            // Any brace left after replacement means an unknown or malformed placeholder, so it
            // fails here instead of reaching the document number.
            if (macro.Contains('{') || macro.Contains('}'))
            {
                throw new Exception("Unresolved macro: " + macro);
            }

            return macro.ToUpper();
        }

        /// <summary>
        /// Returns a copy without the Nazwa, KosztyDodatkowe and Grupa rows. Index, Subindex and
        /// Group are written onto the shared item objects, so the caller's list sees them too.
        /// </summary>
        public static IList<DocumentPositionListItemModel> ToVisibleOnCardDocumentPositions(
            IList<DocumentPositionListItemModel> list)
        {

            // Removals go to a copy so that the loop over the original list is not disturbed.
            var filteredList = list.ToList();
            string groupName = null;
            var index = 0;
            var subindex = 1;

            // Serie rows keep the preceding row's index and number their subindex 1, 2 and so on;
            // any other row resets the count. For example, Nazwa "A", item, Serie, Serie, item
            // gives 1 (group A), 1.1, 1.2, 2 (group A).
            foreach (var item in list)
            {
                // A failing item is skipped with whatever fields it already received, and the loop
                // goes on.
                try
                {
                    if (item.Type == DokumentPozycjaTyp.Nazwa ||
                        item.Type == DokumentPozycjaTyp.KosztyDodatkowe ||
                        item.Type == DokumentPozycjaTyp.Grupa)
                    {
                        filteredList.Remove(item);
                    }
                    else if (item.Type != DokumentPozycjaTyp.Serie)
                    {
                        index++;
                    }

                    item.Index = index;

                    if (item.Type == DokumentPozycjaTyp.Serie)
                    {
                        item.Subindex = subindex++;
                    }
                    else
                    {
                        subindex = 1;
                    }

                    // A Nazwa row is removed but sets the group name that every following row
                    // takes, until the next Nazwa row.
                    if (item.Type == DokumentPozycjaTyp.Nazwa)
                    {
                        groupName = item.Name;
                    }
                    else
                    {
                        item.Group = groupName;
                    }
                }
                catch (Exception)
                {
                }
            }

            return filteredList;
        }
    }
}
