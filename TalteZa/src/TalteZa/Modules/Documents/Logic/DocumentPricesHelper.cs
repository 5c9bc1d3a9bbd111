/*
 * Checks a proposed sale price against two price floors, each read from an article price group
 * named in settings, and the document kind decides which floors apply. On a breach by a user
 * without the matching permission, the floor is written to validPrice and an exception is thrown.
 */
using System;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Logic.Models;
using TalteZa.Models.Documents;
using TalteZa.Modules.Articles;
using TalteZa.Resources;

namespace TalteZa.Modules.Documents.Logic
{
    public static class DocumentPricesHelper
    {
        /// <summary>
        /// The minimum-price check runs first, so when both floors are breached only its message is
        /// raised. validPrice is set before the throw so a catching caller can fall back to the
        /// floor. For example, a floor of 10 and a price of 9.5 give validPrice 10. A group with no
        /// price for the article skips that check.
        /// </summary>
        public static void CheckBelowMinimumPrice(
            IDocumentKind kind, Article article, decimal price, ref decimal validPrice)
        {
            if (kind.UseMinimumPrice)
            {
                if (SettingsManager.Current.MinimumSalesMarginPriceGroupId.HasValue)
                {
                    var (minPrice, minPriceCurrencyId) = ArticleHelper.GetPriceByGroupId(
                        article, 
                        SettingsManager.Current.MinimumSalesMarginPriceGroupId.Value);

                    if (minPrice.HasValue && price < minPrice.Value &&
                        !AllarenPermissionManager.HasPermission(UprawnienieTyp.SprzedajPonizejCenyMinimalnej))
                    {
                        validPrice = minPrice.Value;
                        throw new Exception("Sprzedaż poniżej ceny minimalnej");
                    }
                }
            }

            if (kind.BasePriceIsMinimumSalePrice)
            {
                if (SettingsManager.Current.MarginThresholdPriceCalculatedFrom.HasValue)
                {
                    var (minPrice, minPriceCurrencyId) = ArticleHelper.GetPriceByGroupId(
                        article,
                        SettingsManager.Current.MarginThresholdPriceCalculatedFrom.Value);

                    if (minPrice.HasValue && price < minPrice.Value &&
                        !AllarenPermissionManager.HasPermission(UprawnienieTyp.SprzedajPonizejCenyBazowej))
                    {
                        validPrice = minPrice.Value;
                        throw new Exception("Sprzedaż poniżej ceny bazowej");
                    }
                }
            }
        }

        /// <summary>
        /// Auto-priced kinds and non-sales kinds are excluded. Any other kind needs a check when
        /// either floor flag is set.
        /// </summary>
        private static bool ShouldCheckBelowMinimumPrice(IDocumentKind kind)
        {
            if (kind.AutoPrices)
            {
                return false;
            }

            if (!kind.IsSales)
            {
                return false;
            }

            return kind.UseMinimumPrice ||
                kind.BasePriceIsMinimumSalePrice;
        }
    }
}
