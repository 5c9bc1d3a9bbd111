/*
 * Decides which article kinds may be used with each document kind, gives each kind a display
 * label, and finds an article's net price and currency for a price group. GetSupportedKinds
 * filters one fixed list of eight kinds, so every result keeps that list's order.
 * GetPriceByGroupId answers special price groups from the article's own fields and opens a
 * database link only for ordinary groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ELMEVEX.Data.DB;
using Allaren.API.DTO.Magazyn;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;

namespace TalteZa.Modules.Articles
{
    public static class ArticleHelper
    {
        /// <summary>
        /// This is the master list that every document filter starts from. Because it is read-only,
        /// nothing can change it through this field, and each caller receives its own copy made by
        /// ToArray.
        /// </summary>
        static readonly IEnumerable<TowarRodzaj> s_supportedKinds = new ReadOnlyCollection<TowarRodzaj>(new TowarRodzaj[]
        {
            TowarRodzaj.RODZAJ_TOWAR, TowarRodzaj.RODZAJ_USLUGA, TowarRodzaj.RODZAJ_KOSZT, TowarRodzaj.RODZAJ_CZYNNOSC,
            TowarRodzaj.RODZAJ_BILET, TowarRodzaj.RODZAJ_ROZMIAROWKA, TowarRodzaj.RODZAJ_TK, TowarRodzaj.RODZAJ_ZESTAW
        });

        /// <summary>
        /// Each read builds a new three-element array, so changing a returned array does not affect
        /// later reads.
        /// </summary>
        public static TowarRodzaj[] SupportedKindsForCreate
        {
            get
            {
                return new TowarRodzaj[]
                {
                    TowarRodzaj.RODZAJ_TOWAR,
                    TowarRodzaj.RODZAJ_USLUGA,
                    TowarRodzaj.RODZAJ_KOSZT
                };
            }
        }

        /// <summary>
        /// With no document kind, all eight kinds are returned; otherwise the switch narrows the
        /// list. For example, Cost keeps RODZAJ_TOWAR, RODZAJ_USLUGA, RODZAJ_KOSZT and
        /// RODZAJ_CZYNNOSC in master-list order. Document kinds not listed reach default and get
        /// null rather than an empty array, so callers must check for null.
        /// </summary>
        public static TowarRodzaj[] GetSupportedKinds(EDocumentKind? documentKind = null)
        {
            if (!documentKind.HasValue)
            {
                return s_supportedKinds.ToArray();
            }

            switch (documentKind.Value)
            {
                case EDocumentKind.Invoice:
                case EDocumentKind.Receipt:
                case EDocumentKind.Offer:
                case EDocumentKind.Order:
                case EDocumentKind.NotificationOfIssue:
                case EDocumentKind.ExternalIssue:
                case EDocumentKind.InternalIssue:
                    return s_supportedKinds.Where(x => x != TowarRodzaj.RODZAJ_KOSZT).ToArray();
                case EDocumentKind.ProformaInvoice:
                    return s_supportedKinds.Where(x => x == TowarRodzaj.RODZAJ_TOWAR || x == TowarRodzaj.RODZAJ_USLUGA ||
                        x == TowarRodzaj.RODZAJ_CZYNNOSC || x == TowarRodzaj.RODZAJ_ZESTAW).ToArray();
                case EDocumentKind.OwnOrder:
                case EDocumentKind.NotificationOfReception:
                    return s_supportedKinds.Where(x => x != TowarRodzaj.RODZAJ_ZESTAW).ToArray();
                case EDocumentKind.Cost:
                    return s_supportedKinds.Where(x => x == TowarRodzaj.RODZAJ_TOWAR || x == TowarRodzaj.RODZAJ_USLUGA ||
                        x == TowarRodzaj.RODZAJ_KOSZT || x == TowarRodzaj.RODZAJ_CZYNNOSC).ToArray();
                // Unknown documents get six kinds: all except RODZAJ_CZYNNOSC and RODZAJ_ZESTAW.
                case EDocumentKind.Unknown:
                    return s_supportedKinds.Where(x => x != TowarRodzaj.RODZAJ_CZYNNOSC && x != TowarRodzaj.RODZAJ_ZESTAW).ToArray();
                case EDocumentKind.InternalReception:
                    return s_supportedKinds.Where(x => x != TowarRodzaj.RODZAJ_USLUGA && x != TowarRodzaj.RODZAJ_KOSZT
                        && x != TowarRodzaj.RODZAJ_CZYNNOSC && x != TowarRodzaj.RODZAJ_ZESTAW).ToArray();
                case EDocumentKind.InterWarehouseShift:
                case EDocumentKind.InternalOrderMinus:
                    return s_supportedKinds.Where(x => x == TowarRodzaj.RODZAJ_TOWAR).ToArray();
                default:
                    return null;
            }
        }

        /// <summary>
        /// This extension works on the Vendo DTO enum, a different type from the TowarRodzaj used
        /// elsewhere in this class. It returns true for the listed values and false for any other
        /// value.
        /// </summary>
        public static bool RestrictStates(this Vendo.API.DTO.Magazyn.TowarRodzaj kind)
        {
            switch (kind)
            {
                case Vendo.API.DTO.Magazyn.TowarRodzaj.RODZAJ_TOWAR:
                case Vendo.API.DTO.Magazyn.TowarRodzaj.RODZAJ_TK:
                case Vendo.API.DTO.Magazyn.TowarRodzaj.RODZAJ_ZESTAW:
                case (Vendo.API.DTO.Magazyn.TowarRodzaj)8:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each of the eight supported kinds maps to its label; any other value throws
        /// NotSupportedException carrying the value's name.
        /// </summary>
        public static string GetKindName(TowarRodzaj kind)
        {
            switch (kind)
            {
                case TowarRodzaj.RODZAJ_BILET: return "Bilet";
                case TowarRodzaj.RODZAJ_CZYNNOSC: return "Czynność";
                case TowarRodzaj.RODZAJ_ROZMIAROWKA: return "Rozmiarówka";
                case TowarRodzaj.RODZAJ_TK: return "TK";
                case TowarRodzaj.RODZAJ_TOWAR: return "Towar";
                case TowarRodzaj.RODZAJ_USLUGA: return "Usługa";
                case TowarRodzaj.RODZAJ_ZESTAW: return "Zestaw";
                case TowarRodzaj.RODZAJ_KOSZT: return "Koszt";
                default: throw new NotSupportedException(kind.ToString());
            }
        }

        /// <summary>
        /// Returns a net price and currency id as a pair, or (null, null) when an ordinary group
        /// has no price row for the article.
        /// </summary>
        public static (decimal? price, int? currencyId) GetPriceByGroupId(Article article, int priceGroupId)
        {
            // The company-default group is replaced first by the group from settings. That id then
            // goes through the checks below, so a setting that names a special group is still
            // answered from the article's fields.
            if(priceGroupId == (int)eSpecjalneGrupyCen.SSGC_DOMYSLNAODDZIALU)
            {
                priceGroupId = SettingsManager.Current.CompanyDefaultPriceGroup;
            }
            if (priceGroupId == (int)eSpecjalneGrupyCen.SSGC_DOMYSLNATOW)
            {
                return ((decimal?)article.DefaultPrice, article.DefaultPriceCurrencyId);
            }
            else if (priceGroupId == 4)
            {
                // Group 4 returns the base price with a fixed currency id of 1; the last-acquire
                // and average branches also return 1.
                return (article.BasePrice, 1);
            }
            else if (priceGroupId == (int)eSpecjalneGrupyCen.SSGC_OSTATNIANAB)
            {
                return (article.LastAcquirePrice, 1);
            }
            else if (priceGroupId == (int)eSpecjalneGrupyCen.SSGC_OSTATNIA)
            {
                return (article.LastPurchasePrice, article.LastPurchasePriceCurrencyId);
            }
            else if (priceGroupId == (int)eSpecjalneGrupyCen.SSGC_SREDNIA)
            {
                return (article.AveragePrice, 1);
            }
            else
            {
                // Ordinary groups take the first price row matching both article and group.
                // article.Id must have a value, because Value is read inside the query. The link
                // is disposed when the block ends.
                using (var db = DbManager.CreateLink())
                {
                    var prices = db.EntityQuery<ArticlePrice>()
                        .FirstOrDefault(x => x.ArticleId == article.Id.Value && x.PriceGroupId == priceGroupId);
                    if (prices == null)
                    {
                        return (null, null);
                    }
                    else
                    {
                        return (prices.Net, prices.CurrencyId);
                    }
                }
            }
        }
    }
}
