/*
 * Checks PriceListGenerator on PriceData's fixed article, client and price groups. Each test adds
 * discounts, campaign limits, participants or alternative units to a fresh PriceData, builds a
 * generator through Generator or Final, or directly when a technology ID must reach AddArticle,
 * and compares the final price, discount IDs and result fields with values worked by hand. Nested
 * classes group the cases by discount type, discount selection, marketing campaigns, price sources
 * and errors.
 */
using System;
using System.Linq;
using Xunit;
using Zalledor.Algorithms.Prices;

namespace TalteZa.Tests.Prices
{
    public class PriceListGeneratorTests
    {
        [Fact]
        public void FinalPrice_TakesPriceGroup_ThenCampaignDiscount_ThenNextLevelDiscountOnPrevious()
        {
            var data = new PriceData();
            // Discount 1 reads price group 2, so the base price is 90 rather than group 1's 100.
            data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, PricesGroupId = 2, DiscountValue = 10m });
            // A second-level campaign discount on group 3, which holds article 100 through group
            // 7; the campaign limit below leaves 5 units, more than the amount 1 priced here.
            data.Add(new DiscountRow { DiscountId = 2, ArticlesGroupId = 3, PricesGroupId = -7, DiscountValue = 5m, Level = DiscountLevel.Extended, MarketingCampaignId = 3 });
            data.Limits.Add(new CampaignLimit(100, 3, 5m));

            var generator = data.Generator();
            var result = generator.GetFinalPrice(100);

            Assert.Equal(90m, result.PriceBeforeDiscount.NetValue);
            // Levels compound: 90 × 0.90 = 81, then 81 × 0.95 = 76.95; gross 76.95 × 1.23 =
            // 94.6485 rounds to 94.65.
            Assert.Equal(76.95m, result.PriceAfterDiscount.NetValue);
            Assert.Equal(94.65m, result.PriceAfterDiscount.GrossValue);
            // The result names the last discount applied and its campaign, and the percent is the
            // combined cut: 1 − 0.90 × 0.95 = 0.145, so 14.5.
            Assert.Equal((2, 3, 14.5m), (result.DiscountId.Value, result.MarketingCampaignId.Value, result.DiscountPercent));
            Assert.Equal(new[] { 1, 2 }, generator.GetUsedDiscountsList(100));
            // Reading a final price locks the generator; the Errors tests show AddArticle throwing
            // afterwards.
            Assert.True(generator.IsLocked);
        }

        public class DiscountTypes
        {
            [Fact]
            public void Percent_RoundsNetAndGrossToPriceAccuracy()
            {
                var data = new PriceData();
                data.Prices[0] = new PriceRow(100, 1, 10m, 12.30m);
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 33m });
                var result = data.Final();
                // 33% off 10 gives 6.70; gross 12.30 × 0.67 = 8.241 rounds to 8.24 at
                // PricesAccuracy 2.
                Assert.Equal((6.70m, 8.24m), (result.PriceAfterDiscount.NetValue, result.PriceAfterDiscount.GrossValue));
            }

            [Fact]
            public void Reduction_SubtractsAmountConvertedToPriceCurrency_GrossFollowsNet()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountType = DiscountType.Reduction, DiscountValue = 15m, CurrencyId = 1 });
                var result = data.Final();
                // 100 − 15 = 85 net and gross 85 × 1.23 = 104.55, not 123 − 15; the reduction is
                // reported as 15 percent of the 100 price.
                Assert.Equal((85m, 104.55m, 15m), (result.PriceAfterDiscount.NetValue, result.PriceAfterDiscount.GrossValue, result.DiscountPercent));

                data.Discounts[0] = new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountType = DiscountType.Reduction, DiscountValue = 15m, CurrencyId = 2 };
                // The same 15 in currency 2 is 15 × 4 / 1 = 60 in the price's currency 1, so 100 −
                // 60 = 40.
                Assert.Equal(40m, data.Final().PriceAfterDiscount.NetValue);
            }

            [Theory]
            [InlineData(false, 80, 0)]
            [InlineData(true, 100, 20)]
            public void FixedPrice_ReplacesPrice_BeforePriceKeptOnlyWhenNonZeroDiscountWanted(bool nonZero, decimal before, decimal percent)
            {
                var data = new PriceData { ShouldReturnNonZeroDiscountForNonPercentDiscountType = nonZero };
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountType = DiscountType.FixedPrice, DiscountValue = 80m });
                var result = data.Final();
                Assert.Equal((80m, 98.40m), (result.PriceAfterDiscount.NetValue, result.PriceAfterDiscount.GrossValue));
                // With the flag off the before-price is the fixed 80 and the percent 0; with it on
                // the before-price stays 100 and 100 → 80 is reported as 20 percent.
                Assert.Equal((before, percent, DiscountType.FixedPrice), (result.PriceBeforeDiscount.NetValue, result.DiscountPercent, result.DiscountType));
            }

            [Fact]
            public void MacroUnit_PricesThePackage_AndScalesMinimalAmount()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 10m, MinimalAmount = 1m, MacroUnitId = 6, AlternativeMacroUnitId = 60, MacroUnitMultiplier = new Fraction(6, 1) });
                // MinimalAmount 1 in a macro unit of 6 means 6 pieces, so 5 misses the discount
                // and 6 gets it.
                Assert.Null(data.Final(5m).DiscountId);
                var result = data.Final(6m);
                // Six pieces at 100 less 10% is 540; the unit reported is MacroUnitId 6, not
                // AlternativeMacroUnitId 60, with multiplier 6/1.
                Assert.Equal((540m, 6, 6L, true), (result.PriceAfterDiscount.NetValue, result.UnitId, result.QuantityMultiplier.Numerator, result.HasMacroMultiplier));
            }

            [Fact]
            public void MacroUnit_WithAPackageUnit_GivesThePackagesMultiplier()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 10m, MacroUnitId = 6, AlternativeMacroUnitId = 60, MacroUnitMultiplier = new Fraction(6, 1), PackageMacroUnitId = 24, PackageMacroUnitMultiplier = new Fraction(24, 1) });
                var result = data.Final(6m);
                // With a package macro unit the result also carries package unit 24 and its 24/1
                // multiplier.
                Assert.Equal((24, 24L), (result.PackageUnitId.Value, result.PackageUnitMultiplier.Numerator));
            }

            [Fact]
            public void DiscountNamesTheArticle_ResultCarriesCodeAndName()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 1m, ArticleCode = "X-1", ArticleName = "Client name" });
                var result = data.Final();
                // Code and name come from the discount, while OriginalArticleCode keeps
                // ArticleRow's own "A100".
                Assert.Equal(("X-1", "Client name", "A100"), (result.ArticleCode, result.ArticleName, result.OriginalArticleCode));
            }
        }

        public class DiscountSelection
        {
            [Theory]
            [InlineData(3, true)]
            [InlineData(7, true)]
            [InlineData(8, false)]
            public void GroupDiscount_AppliesToArticlesOfTheGroupAndItsSubgroups(int articlesGroupId, bool applies)
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticlesGroupId = articlesGroupId, DiscountValue = 10m });
                // Group 7 holds the article and 3 is its parent, so both cut 100 to 90; group 8 is
                // a sibling under 3 and leaves 100.
                Assert.Equal(applies ? 90m : 100m, data.Final().PriceAfterDiscount.NetValue);
            }

            [Fact]
            public void OnOneLevel_OnlyTheMostSpecificDiscountApplies()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticlesGroupId = 7, DiscountValue = 10m });
                data.Add(new DiscountRow { DiscountId = 2, ArticleId = 100, DiscountValue = 20m });
                data.Add(new DiscountRow { DiscountId = 3, ArticlesGroupId = 3, DiscountValue = 30m });
                var generator = data.Generator();
                // Of the article discount and the two group discounts, all on the default level,
                // only the article's 20% is used, giving 80.
                Assert.Equal(new[] { 2 }, generator.GetUsedDiscountsList(100));
                Assert.Equal(80m, generator.GetFinalPrice(100).PriceAfterDiscount.NetValue);
            }

            [Fact]
            public void OfTwoGroupDiscounts_TheSubgroupsOneApplies()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticlesGroupId = 7, DiscountValue = 10m });
                data.Add(new DiscountRow { DiscountId = 2, ArticlesGroupId = 3, DiscountValue = 30m });
                // Group 7's 10% wins over parent group 3's 30%: 100 → 90.
                Assert.Equal(90m, data.Final().PriceAfterDiscount.NetValue);
            }

            [Fact]
            public void DiscountsNotMatchingTheParameters_AreDropped()
            {
                // Each discount below differs from the parameters in one field: client 11 against
                // 10, payment method 2 against 1, Buying against Selling, a mobile application
                // type where none is set, and a minimal amount of 2.
                var data = new PriceData { PaymentMethodId = 1 };
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 10m, ClientId = 11 });
                data.Add(new DiscountRow { DiscountId = 2, ArticleId = 100, DiscountValue = 10m, PaymentMethodId = 2 });
                data.Add(new DiscountRow { DiscountId = 3, ArticleId = 100, DiscountValue = 10m, DiscountUsageType = DiscountUsageType.Buying });
                data.Add(new DiscountRow { DiscountId = 4, ArticleId = 100, DiscountValue = 10m, MobileApplicationType = MobileApplicationType.Sales });
                data.Add(new DiscountRow { DiscountId = 5, ArticleId = 100, DiscountValue = 10m, MinimalAmount = 2m });
                Assert.Empty(data.Generator().GetUsedDiscountsList(100));
                // Only the minimal amount depends on the priced quantity, so at amount 2 discount
                // 5 alone is used.
                Assert.Equal(new[] { 5 }, data.Generator().GetUsedDiscountsList(100, 2m));
            }

            [Fact]
            public void WithoutIndividualPrices_ClientDefaultDiscountAndPriceGroupApply()
            {
                var data = new PriceData { AreIndividualPricesUsed = false, IsClientDiscountUsed = true, Client = new ClientRow(10, 5, 2, 5m) };
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 50m });
                var result = data.Final();
                // The client's price group 2 gives 90 and its 5% default discount gives 85.50; the
                // 50% article discount is not applied, since it would give 45.
                Assert.Equal((90m, 85.50m, 5m, 2), (result.PriceBeforeDiscount.NetValue, result.PriceAfterDiscount.NetValue, result.DiscountPercent, result.PricesGroupId));
            }
        }

        public class MarketingCampaigns
        {
            [Theory]
            [InlineData(5, true)]
            [InlineData(6, false)]
            public void CampaignDiscount_AppliesUpToTheAmountLeft(decimal amount, bool applies)
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 10m, MarketingCampaignId = 3 });
                data.Limits.Add(new CampaignLimit(100, 3, 2m));
                data.Limits.Add(new CampaignLimit(100, 3, 3m));
                // The two limits for campaign 3 add up to 5 units, more than either alone: amount
                // 5 keeps discount 1, amount 6 loses it.
                Assert.Equal(applies ? 1 : null, data.Final(amount).DiscountId);
            }

            [Fact]
            public void ParticipantsOnlyCampaign_NeedsTheClientAmongParticipants()
            {
                var data = new PriceData();
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 10m, MarketingCampaignId = 3, IsOnlyForMarketingCampaignClients = true });
                data.CampaignClients.Add(new CampaignClient(3, 11));
                // Only client 11 takes part at first, so client 10 gets no discount; once 10 is
                // added the 10% applies.
                Assert.Null(data.Final().DiscountId);

                data.CampaignClients.Add(new CampaignClient(3, 10));
                Assert.Equal(90m, data.Final().PriceAfterDiscount.NetValue);
            }
        }

        public class PriceSources
        {
            [Theory]
            [InlineData(1, 100)]
            [InlineData(-4, 100)]
            [InlineData(-2, 70)]
            [InlineData(-1, 60)]
            [InlineData(-8, 65)]
            public void GetPriceFromGroup_ReadsPriceGroupsAndSpecialGroups(int pricesGroupId, decimal net)
            {
                // Group 1 gives 100; the 70, 60 and 65 expected for -2, -1 and -8 are ArticleRow's
                // AveragePrice, LastPurchasePrice and LastAcquirePrice.
                Assert.Equal(net, new PriceData().Generator().GetPriceFromGroup(100, pricesGroupId).NetValue);
            }

            [Fact]
            public void ResultCurrency_ConvertsThePrice()
            {
                var result = new PriceData { ResultCurrencyId = 2 }.Final();
                // 100 in currency 1 at rates 1 and 4 is 100 × 1 / 4 = 25, reported in currency 2.
                Assert.Equal((25m, 2), (result.PriceAfterDiscount.NetValue, result.PriceAfterDiscount.CurrencyId));
            }

            [Fact]
            public void ClientAlternativeUnit_MultipliesThePrice()
            {
                var data = new PriceData { IsAlternativeClientUnitsOptionUsed = true };
                // Client 10's alternative unit 70 counts 12/1 base units in unit 2, so the price
                // becomes 100 × 12 = 1200.
                data.AlternativeUnits.Add(new AlternativeUnitRow(70, 12, 1, 2, 100, 10));
                var result = data.Final();
                Assert.Equal((1200m, 2, 70), (result.PriceAfterDiscount.NetValue, result.UnitId, result.AlternativeUnitId.Value));
            }

            [Fact]
            public void ClientAlternativeUnit_MultipliesTheReductionToo()
            {
                var data = new PriceData { IsAlternativeClientUnitsOptionUsed = true };
                data.AlternativeUnits.Add(new AlternativeUnitRow(70, 12, 1, 2, 100, 10));
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountType = DiscountType.Reduction, DiscountValue = 15m, CurrencyId = 1 });
                // The reduction is scaled with the unit: (100 − 15) × 12 = 1020, not 1200 − 15.
                Assert.Equal(1020m, data.Final().PriceAfterDiscount.NetValue);
            }

            [Fact]
            public void ArticleWithCalculation_TakesCalculatedPriceAndNoDiscounts()
            {
                var data = new PriceData { IsPricesByCalculationOptionUsed = true, CalculatedPrice = 70m };
                data.Add(new DiscountRow { DiscountId = 1, ArticleId = 100, DiscountValue = 10m });
                var generator = new PriceListGenerator(data, data, data, data);
                // With technology 55 and the calculation option on, CalculatePrice's 70 is both
                // the before and after price, the 10% discount is not used and PricesGroupId is
                // expected as -10.
                generator.AddArticle(100, 55);
                var result = generator.GetFinalPrice(100);
                Assert.Equal((70m, 70m, -10), (result.PriceBeforeDiscount.NetValue, result.PriceAfterDiscount.NetValue, result.PricesGroupId));
                Assert.Empty(generator.GetUsedDiscountsList(100));
            }

            // Two lines of one article on a document: the article is expected twice.
            [Fact]
            public void ArticleAddedTwiceWithCalculation_TakesCalculatedPrice()
            {
                var data = new PriceData { IsPricesByCalculationOptionUsed = true, CalculatedPrice = 70m };
                var generator = new PriceListGenerator(data, data, data, data);
                generator.AddArticle(100, 55);
                generator.AddArticle(100, 55);
                // A second AddArticle of the same article with the same technology still yields
                // the calculated 70.
                Assert.Equal(70m, generator.GetFinalPrice(100).PriceAfterDiscount.NetValue);
            }
        }

        public class Errors
        {
            [Fact]
            public void AddingArticles_AfterPricesWereRead_Throws()
            {
                var generator = new PriceData().Generator();
                generator.GetFinalPrice(100);
                // Assert.Throws matches the exact type, so AddArticle on the locked generator must
                // throw Exception itself, not a subclass.
                Assert.Throws<Exception>(() => generator.AddArticle(101));
            }

            [Fact]
            public void Calculation_WithoutCalculationsProvider_Throws()
            {
                var data = new PriceData();
                // A technology ID with a null calculations provider is expected to throw
                // Exception.
                Assert.Throws<Exception>(() => new PriceListGenerator(data, data, data, null).AddArticle(100, 55));
            }

            [Fact]
            public void UnknownArticleGivesNoPrice_MissingGroupGivesNull_UnsupportedGroupThrows()
            {
                var generator = new PriceData().Generator(100, 999);
                Assert.Null(generator.GetFinalPrice(999));
                Assert.Null(generator.GetPriceFromGroup(100, 42));
                // Article 999 has no ArticleRow, so its final price is null; group 42 has no
                // PriceRow and gives null, while -3 is expected to raise
                // ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => generator.GetPriceFromGroup(100, -3));
            }
        }
    }
}
