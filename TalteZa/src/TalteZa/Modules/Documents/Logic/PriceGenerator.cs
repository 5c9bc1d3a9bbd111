/*
 * Builds a configured price-list generator for either a document or a client, using the external
 * pricing library's generator. GetListGenerator picks the source: GetForDocument reads the
 * document and its kind, chooses the pricing client and date from the kind's calculation-mode
 * flags, and reuses GetForClient for the base parameters. The nested providers then serve the
 * generator on demand: FunctionProvider converts currencies through dictionary exchange rates, and
 * CalculationPriceProvider runs SQL queries for articles, prices, discounts, alternative units,
 * group hierarchies and marketing campaign data. Parameters are built fresh on each call and
 * nothing is cached between calls.
 */
namespace TalteZa.Modules.Documents.Logic
{
using System;
using System.Linq;
using System.Collections.Generic;
using Zalledor.Algorithms.Prices;
using Zalledor.Algorithms.Prices.Models;
using Zalledor.Algorithms.Prices.Providers;
using Zalledor.Types;
using Allaren.Data;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Data.Sql;
using TalteZa.Entities;
using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using static TalteZa.Data.DbDictionaries;

public static class PriceGenerator
    {
        /// <summary>
        /// A document id takes precedence, and a client id is used only when no document id is
        /// given. If both are null, no parameters exist and the method returns null rather than a
        /// generator. Document pricing always uses the Sale usage type here, because GetForDocument
        /// is called without one.
        /// </summary>
        public static PriceListGenerator GetListGenerator(int? documentId, int? clientId)
        {
            PriceCalculationParameters parameters = null;

            if (documentId != null)
            {
                parameters = GetForDocument(documentId.Value);
            }
            else if (clientId != null)
            {
                parameters = GetForClient(clientId, DiscountUsageType.Sale);
            }

            if (parameters == null)
            {
				return null;
			}

            var functionsProvider = new FunctionProvider();
            var dataProvider = new CalculationPriceProvider();

            // The generator receives the parameters, the currency function provider and the
            // database data provider; the fourth argument is passed as null.
            return new PriceListGenerator(parameters, functionsProvider, dataProvider, null);
        }


		/// <summary>
		/// Produces base parameters dated today, with amounts and prices at 4 decimal places and no
		/// result currency. An unknown or null client still yields parameters, only with Client
		/// left null, so callers get client-independent pricing instead of null.
		/// </summary>
		private static PriceCalculationParameters GetForClient(int? clientId, DiscountUsageType discountUsageType)
		{
			var parameters = new PriceCalculationParameters
			{
				ForDate = DateTime.Today,
				AmountAccuracy = 4,
				IsPricesByCalculationOptionUsed = false,
				PricesAccuracy = 4,
				ResultCurrencyId = null,
				DiscountUsageType = discountUsageType
			};

			if (clientId != null)
			{
				var client = UnitOfWork.Instance.ClientRepository.Get(clientId);
				if (client != null)
				{
					// The client's kind becomes the clients group and its price group the default
					// prices group; a missing discount becomes 0.
					parameters.Client = new ClientPriceCalculation
					{
						ClientId = clientId.Value,
						ClientsGroupId = client.KindId,
						DefaultPricesGroupId = client.PriceGroupId,
						DefaultDiscount = client.Discount ?? 0
					};
				}
			}

			return parameters;
		}


        /// <summary>
        /// Starts from the client-level parameters and then overwrites the date, individual-price
        /// switch, payment method, default prices group and result currency with values taken from
        /// the document and its kind.
        /// </summary>
        private static PriceCalculationParameters GetForDocument(int documentId, DiscountUsageType? discountUsageType = null)
        {
            var document = UnitOfWork.Instance.DocumentRepository.Get(documentId);
            var kind = DbDictionaries.GetDocumentKind(document.KindId);

            // isBuyerUsed tells the later payer fallback whether the buyer slot was chosen, even
            // when the chosen id is null.
            var (clientId, isBuyerUsed) = GetClientIdFromDocument(document, kind);

            if (discountUsageType == null)
            {
                discountUsageType = DiscountUsageType.Sale;
            }

            var parameters = GetForClient(clientId, discountUsageType.Value);

            if (parameters == null)
            {
				return null;
            }

            // Reached when the chosen client could not be loaded but the buyer slot was chosen.
            // For example, with the "Klient1Lub2" flag, no buyer and receiver 7, the id passed on
            // is null, so client 7 is loaded here and its payer, when set, becomes the pricing
            // client with its payer kind and price group (0 when missing).
            if (parameters.Client == null && isBuyerUsed)
            {
                var payer = UnitOfWork.Instance.ClientRepository.Get(document.ReceiverClientId);
                if (payer.PayerId != null)
                {
                	parameters.Client = new ClientPriceCalculation
                	{
                		ClientId = payer.PayerId.Value,
                		ClientsGroupId = payer.PayerKindId ?? 0,
						DefaultPricesGroupId = payer.PayerPriceGroupId ?? 0,
						DefaultDiscount = payer.Discount ?? 0
                	};
				}
            }

			// These assignments replace the defaults set by GetForClient, so the date follows the
			// document kind rather than today.
			parameters.ForDate = GetDate(document, kind);
	        parameters.AreIndividualPricesUsed = kind.UseIndividualPrice;
			parameters.PaymentMethodId = document.PaymentFormId;
	        parameters.DefaultPricesGroupId = document.PriceGroupId;

			// Multi-currency kinds keep ResultCurrencyId null from GetForClient; other kinds price
			// in the document currency.
			if (!kind.IsMultiCurrency)
			{
				parameters.ResultCurrencyId = document.CurrencyId;
			}
            
	        return parameters;
        }


	    /// <summary>
	    /// Checks the kind's flags in a fixed priority: buyer, then receiver, then either. For
	    /// example, a mode with the "Klient1" and "Klient2" flags, no buyer and receiver 7 skips
	    /// the first branch and returns (7, false). With no matching flag, or no matching client,
	    /// it returns (null, false).
	    /// </summary>
	    private static (int? clientId, bool isBuyerUsed) GetClientIdFromDocument(Document document, IDocumentKind kind)
	    {
		    var calculationMode = kind.IndividualPriceCalculationMode;

		    if ((calculationMode & DocumentKindIndividualPriceCalculationMode.Klient1) != 0 && document.BuyerClientId != null)
		    {
			    return (document.BuyerClientId, true);
		    }

		    if ((calculationMode & DocumentKindIndividualPriceCalculationMode.Klient2) != 0 && document.ReceiverClientId != null)
		    {
			    return (document.ReceiverClientId, false);
		    }

		    // This branch still returns the buyer id, which is null when only the receiver is set;
		    // GetForDocument then resolves the receiver's payer because the flag is true.
		    if ((calculationMode & DocumentKindIndividualPriceCalculationMode.Klient1Lub2) != 0
		        && (document.BuyerClientId != null || document.ReceiverClientId != null))
		    {
			    return (document.BuyerClientId, true);
		    }

		    return (null, false);
	    }


        /// <summary>
        /// The date flags are checked in order, so a kind carrying both "Data1" and "Data2" uses
        /// Date1; a kind with neither uses today.
        /// </summary>
        private static DateTime GetDate(Document document, IDocumentKind kind)
        {
            var calculationMode = kind.IndividualPriceCalculationMode;

            if ((calculationMode & DocumentKindIndividualPriceCalculationMode.Data1) != 0)
            {
                return document.Date1;
            }

            if ((calculationMode & DocumentKindIndividualPriceCalculationMode.Data2) != 0)
            {
                return document.Date2;
            }

            return DateTime.Today;
        }

        /// <summary>
        /// Parameter object handed to the pricing library. Amount-based prices are always off and
        /// client discounts always on; AreIndividualPricesUsed defaults to true but GetForDocument
        /// sets it from the document kind.
        /// </summary>
        private class PriceCalculationParameters : IParamsProvider
        {
	        public bool AreIndividualPricesUsed { get; set; } = true;
            public bool IsPricesByAmountOptionUsed(DiscountUsageType discountUsageType) => false;
	        public bool IsClientDiscountUsed { get; } = true;

	        public IClient Client { get; set;}
	        public DateTime ForDate { get; set;}
	        public int AmountAccuracy { get; set;}
	        public bool IsPricesByCalculationOptionUsed { get; set;}
	        public int PricesAccuracy { get; set;}
	        public int? ResultCurrencyId { get; set;}
	        public int DefaultPricesGroupId { get; set;}
	        public bool IsAlternativeClientUnitsOptionUsed{ get; set;}
		    public bool ShouldReturnNonZeroDiscountForNonPercentDiscountType { get; set; }
	        public int? MarketingCampaignId { get; set;}
	        public int? PaymentMethodId { get; set;}
	        public int? SaleOrPurchaseTypeId { get; set;}
	        public MobileApplicationType? MobileApplicationType { get; set;}
	        public int DepartmentDefaultPricesGroupId { get; set;}
	        public DiscountUsageType DiscountUsageType { get; set;}
        }

        /// <summary>
        /// Client data the generator needs: identity, group, default prices group and a default
        /// discount that the builders never leave null (missing becomes 0).
        /// </summary>
        private class ClientPriceCalculation : IClient
        {
	        public int ClientId { get; set;}
	        public int ClientsGroupId { get; set;}
	        public int DefaultPricesGroupId { get; set;}
	        public decimal DefaultDiscount { get; set;}
        }

        /// <summary>
        /// Currency conversion callback used by the generator.
        /// </summary>
        private class FunctionProvider : IFunctionsProvider
        {
            /// <summary>
            /// Converts through both exchange rates: value times source rate divided by destination
            /// rate. For example, 100 with source rate 4 and destination rate 2 gives 200. The
            /// value is returned unchanged when either currency is unknown, when both ids are
            /// equal, or when the destination rate is 0, which also keeps the division from running
            /// on zero.
            /// </summary>
            public decimal ConvertValueBetweenCurrencies(decimal value, int sourceCurrencyId, int destinationCurrencyId)
            {
                var sourceCurrency = DbDictionaries.GetCurrency(sourceCurrencyId);
                var destinationCurrency = DbDictionaries.GetCurrency(destinationCurrencyId);

                if (sourceCurrency == null || destinationCurrency == null)
                {
                    return value;
                }

                if (sourceCurrencyId != destinationCurrencyId && destinationCurrency.Exchange != 0)
                {
                    return value * sourceCurrency.Exchange / destinationCurrency.Exchange;
                }

                return value;
            }
        }

        /// <summary>
        /// Data source for the generator; each method builds one SQL select and maps its rows by
        /// column alias onto the nested model classes, so aliases must match the model property
        /// names.
        /// </summary>
        private class CalculationPriceProvider : IDataProvider
        {

	        public class ArticleModel : IArticle
	        {
		        public int ArticleId { get; set; }
		        public int? OverindexId { get; set; }
		        public int ArticlesGroupId { get; set; }
		        public string ArticleName { get; set; }
		        public string ArticleCode { get; set; }
		        public int UnitId { get; set; }
		        public IVatDataType VatRate { get; set; }
		        public decimal? KgoNetPrice { get; set; }
		        public decimal AveragePrice { get; set; }
		        public decimal LastPurchasePrice { get; set; }
		        public int LastPurchasePriceCurrencyId { get; set; }
		        public decimal LastAcquirePrice { get; set; }
		        public int LastAcquirePriceCurrencyId { get; set; }
	        }

	        public class AlternativeUnit : IAlternativeUnit
	        {
                public int AlternativeUnitId { get; set; }
		        public int Numerator { get; set; }
		        public int Denominator { get; set; }
		        public int UnitId { get; set; }
		        public int ArticleId { get; set; }
		        public int ClientId { get; set; }
	        }


	        public class ArticlePriceModel : IPrice
	        {
		        public int ArticleId { get; set; }
		        public int PricesGroupId { get; set; }
		        public bool IsArticleDefault { get; set; }
		        public decimal NetPrice { get; set; }
		        public decimal GrossPrice { get; set; }
		        /// <summary>
		        /// Price accuracy is fixed at 4 decimal places for every price row.
		        /// </summary>
		        public int PriceAccuracy { get; } = 4;
		        public int CurrencyId { get; set; }
	        }

	        public class DiscountModel : IDiscount
	        {
		        public int DiscountId { get; set; }
		        public DiscountType DiscountType { get; set; }
		        public bool IsPromotion { get; set; }
		        public DiscountUsageType DiscountUsageType { get; set; }
		        public string ArticleCode { get; set; }
		        public string ArticleName { get; set; }
		        public decimal DiscountValue { get; set; }
		        public int? CurrencyId { get; set; }
		        public int? PricesGroupId { get; set; }
		        public DateTime ValidFrom { get; set; }
		        public DateTime ValidThru { get; set; }
		        public int? ArticlesGroupId { get; set; }
		        public int? ArticleId { get; set; }
		        public int? ClientsGroupId { get; set; }
		        public int? ClientId { get; set; }
		        public int? MarketingCampaignId { get; set; }
		        public decimal MinimalAmount { get; set; }
		        public int? PaymentMethodId { get; set; }
		        public MobileApplicationType? MobileApplicationType { get; set; }
		        public DiscountLevel Level { get; set; }
		        public int? SaleOrPurchaseTypeId { get; set; }
		        /// <summary>
		        /// The unit multipliers are not read from a single column; the discount filler
		        /// builds them from numerator and denominator columns.
		        /// </summary>
		        public Fraction MacroUnitMultiplier { get; set; }
		        public Fraction PackageMacroUnitMultiplier { get; set; }
		        public int? MacroUnitId { get; set; }
		        public int? AlternativeMacroUnitId { get; set; }
		        public int? PackageMacroUnitId { get; set; }
		        public int? AlternativePackageMacroUnitId { get; set; }
		        public bool IsOnlyForMarketingCampaignClients { get; set; }
	        }

	        public class ClientGroup : IClientsGroup
	        {
		        public int ClientsGroupId { get; set; }
		        public int? ParentGroupId { get; set; }
	        }

	        public class ArticleGroup : IArticlesGroup
	        {
		        public int ArticlesGroupId { get; set; }
		        public int? ParentGroupId { get; set; }
	        }

	        /// <summary>
	        /// Only VatPercent is filled by GetArticles; the registry percent simply mirrors it.
	        /// </summary>
	        public class VatDataType : IVatDataType
	        {
		        public decimal VatPercent { get; set; }
                public decimal VatPercentForVatRegistry => VatPercent;
		        public int VatRateId { get; set; }
				public int VatRateForVatRegistryId { get; set; } 
		        public Zalledor.Internal.Enums.VatOOMode VatOOMode { get; set; }
	        }

			/// <summary>
			/// The VAT column is chosen by mode, sell rate when selling and buy rate otherwise,
			/// under a neutral alias that the filler reads to build VatRate.
			/// </summary>
			public IEnumerable<IArticle> GetArticles(bool isSellingMode, params int[] articlesIds)
			{
				var query = new SqlQuerySelect();
				var qTable = query.From.Add<ArticleTable>();

				query.Select.Add(qTable.Id, "ArticleId");
				query.Select.Add(qTable.IndexId, "OverindexId");
				query.Select.Add(qTable.Group1Id, "ArticlesGroupId");
				query.Select.Add(qTable.Name, "ArticleName");
				query.Select.Add(qTable.Code, "ArticleCode");
				query.Select.Add(qTable.UnitId, "UnitId");
				query.Select.Add(isSellingMode ? qTable.SellVatRatePercent : qTable.BuyVatRatePercent, "vatcolumn");
				query.Select.Add(qTable.KgoNetPrice, "KgoNetPrice");
				query.Select.Add(qTable.AveragePrice, "AveragePrice");
				query.Select.Add(qTable.LastPurchasePrice, "LastPurchasePrice");
				query.Select.Add(qTable.LastPurchasePriceCurrencyId, "LastPurchasePriceCurrencyId");
				query.Select.Add(qTable.LastPurchasePrice, "LastAcquirePrice");
				query.Where.AddIn(qTable, "id", articlesIds);

				var filler = new QueryObjectResultItemFiller<ArticleModel>((item, data)
					=>
				{
                    // A zero net price is turned into null so that a zero value reads the same as
                    // no value.
                    if (item.KgoNetPrice.HasValue && item.KgoNetPrice.Value == 0)
                    {
                        item.KgoNetPrice = null;
                    }

                    // Every article row gets currency id 1 for its last acquire price.
                    item.LastAcquirePriceCurrencyId = 1;
					item.VatRate = new VatDataType()
					{
						VatPercent = data.GetValue<decimal>("vatcolumn")
					};
				});

				return DbManager.Execute<ArticleModel>(query, null, filler);
			}

			/// <summary>
			/// Selects individual price and discount rows that apply to the given articles, groups
			/// and client on the parameter date. For each dimension a row matches either the
			/// specific id or a null column, so generic rows are returned together with specific
			/// ones and the generator chooses among them.
			/// </summary>
			public IEnumerable<IDiscount> GetDiscounts(int[] articlesIds, int[] articlesGroupsIds, int? clientId, int[] clientsGroupsIds, DiscountsProviderParams parameters)
			{
				var query = new SqlQuerySelect();
				var qTable = query.From.Add<IndividualPriceTable>();
				var alternativeUnitQTable = query.Join.Add(SqlClauseJoinEntryType.Left, qTable.AlternativeUnit());
				var packageAlternativeUnitQTable = query.Join.Add(SqlClauseJoinEntryType.Left, qTable.PackageAlternativeUnit());
				SqlTable charQTable = null;

				// With a client, article characteristic rows for that client and the discount's
				// alternative unit are left-joined, so a client-specific article code and name can
				// be returned; without a client those columns are not selected.
				if (parameters.ClientId != null)
				{
					var cClient = SqlExpression.LiteralConditionExpression("{0} = cht.unit_id AND cht.client_id={1}", alternativeUnitQTable.ID, SqlExpression.Argument(clientId));
					charQTable = query.Join.AddOnExpression(SqlClauseJoinEntryType.Left, "tb_article_characteristic", "cht", cClient);
				}

				query.Select.Add(qTable.Id, "DiscountId");
				query.Select.Add(qTable.DiscountType, "DiscountType");
				query.Select.Add(qTable.IsPromotion, "IsPromotion");
				query.Select.Add(qTable.DiscountUsageType, "DiscountUsageType");

				if (charQTable != null)
				{
					query.Select.Add(charQTable.Column("code"), "ArticleCode");
					query.Select.Add(charQTable.Column("name"), "ArticleName");
				}

				// The value comes from the percent column for percent discounts and from the
				// amount column for all other types, so DiscountValue carries a single meaning per
				// type.
				query.Select.AddLiteralExpression("CASE WHEN {0}={1} THEN {2} ELSE {3} END", "DiscountValue", qTable.DiscountType, SqlExpression.Argument((int) DiscountType.Percent), qTable.DiscountPercent, qTable.Discount);
				query.Select.Add(qTable.CurrencyId, "CurrencyId");
				query.Select.Add(qTable.PriceGroupId, "PricesGroupId");
				query.Select.Add(qTable.FromDate, "ValidFrom");
				query.Select.Add(qTable.ToDate, "ValidThru");
				query.Select.Add(qTable.ArticleGroupId, "ArticlesGroupId");
				query.Select.Add(qTable.ArticleId, "ArticleId");
				query.Select.Add(qTable.ClientGroupId, "ClientsGroupId");
				query.Select.Add(qTable.ClientId, "ClientId");
				query.Select.Add(qTable.MarketingCampaignId, "MarketingCampaignId");
				query.Select.Add(qTable.MinimalAmount, "MinimalAmount");
				query.Select.Add(qTable.PaymentFormId, "PaymentMethodId");
				query.Select.Add(qTable.ApplicationType, "MobileApplicationType");
				query.Select.Add(qTable.Level, "Level");
				query.Select.Add(qTable.SaleOrPurchaseTypeId, "SaleOrPurchaseTypeId");
				query.Select.Add(alternativeUnitQTable.UnitId, "MacroUnitId");
				query.Select.Add(alternativeUnitQTable.Id, "AlternativeMacroUnitId");
				query.Select.Add(alternativeUnitQTable.Numerator, "AlternativeUnitNumerator");
				query.Select.Add(alternativeUnitQTable.Denominator, "AlternativeUnitDenominator");
				query.Select.Add(packageAlternativeUnitQTable.UnitId, "PackageMacroUnitId");
				query.Select.Add(packageAlternativeUnitQTable.Id, "AlternativePackageMacroUnitId");
				query.Select.Add(packageAlternativeUnitQTable.Numerator, "PackageAlternativeUnitNumerator");
				query.Select.Add(packageAlternativeUnitQTable.Denominator, "PackageAlternativeUnitDenominator");
				query.Select.Add(qTable.IsOnlyForMarketingCampaingnClients, "IsOnlyForMarketingCampaignClients");

				query.Where.Add(SqlExpression.Or(SqlExpression.In(qTable.ArticleId, articlesIds), SqlExpression.IsNull(qTable.ArticleId)));
			    query.Where.Add(SqlExpression.Or(SqlExpression.In(qTable.ArticleGroupId, articlesGroupsIds), SqlExpression.IsNull(qTable.ArticleGroupId)));
				query.Where.Add(SqlExpression.Or(SqlExpression.AreEquals(qTable.ClientId, SqlExpression.Argument(clientId)), SqlExpression.IsNull(qTable.ClientId)));
				query.Where.Add(SqlExpression.Or(SqlExpression.In(qTable.ClientGroupId, clientsGroupsIds), SqlExpression.IsNull(qTable.ClientGroupId)));
				
			    // Both date checks are inclusive: a row valid from the 1st to the 10th matches a
			    // ForDate of the 1st or of the 10th.
			    query.Where.Add(SqlExpression.Not(SqlExpression.IsLess(qTable.ToDate, SqlExpression.Argument(parameters.ForDate))));
			    query.Where.Add(SqlExpression.Not(SqlExpression.IsGreater(qTable.FromDate, SqlExpression.Argument(parameters.ForDate))));
				query.Where.AddEquals(qTable.DiscountUsageType, SqlExpression.Argument(parameters.DiscountUsageType));


				// A row restricted to a payment method, sale or purchase type, or mobile
				// application type matches only that value; when the parameter is null only
				// unrestricted rows remain.
				AddNullableIdCondition(query.Where, parameters.PaymentMethodId, qTable.PaymentFormId);
				AddNullableIdCondition(query.Where, parameters.SaleOrPurchaseTypeId, qTable.SaleOrPurchaseTypeId);
				AddNullableIdCondition(query.Where, (int?)parameters.MobileApplicationType, qTable.ApplicationType);

				// Normalises database defaults: blank code and name become null, and zero ids and
				// a zero application type become null, so a 0 is read as "not restricted" rather
				// than as a real id.
				var filler = new QueryObjectResultItemFiller<DiscountModel>((item, data)=>
					{
						if (String.IsNullOrWhiteSpace(item.ArticleCode))
							item.ArticleCode = null;

						if (String.IsNullOrWhiteSpace(item.ArticleName))
							item.ArticleName = null;

						if(item.ArticleId == 0)
							item.ArticleId = null;

						if (item.ArticlesGroupId == 0)
							item.ArticlesGroupId = null;

						if (item.ClientId == 0)
							item.ClientId = null;

						if (item.ClientsGroupId == 0)
							item.ClientsGroupId = null;

					    if (item.MobileApplicationType == 0)
					        item.MobileApplicationType = null;

					    // Multipliers are built only when the left join found a unit, since the
					    // numerator and denominator columns are present only then.
					    if (item.MacroUnitId != null)
					    {
					        item.MacroUnitMultiplier = new Fraction(
					            data.GetValue<long>("AlternativeUnitNumerator"),
					            data.GetValue<long>("AlternativeUnitDenominator")
					        );
					    }

					    if (item.PackageMacroUnitId != null)
					    {
					        item.PackageMacroUnitMultiplier = new Fraction(
					            data.GetValue<long>("PackageAlternativeUnitNumerator"),
					            data.GetValue<long>("PackageAlternativeUnitDenominator")
					        );
					    }
					}
				);

				return DbManager.Execute<DiscountModel>(query, null, filler);
			}

			/// <summary>
			/// With no ids given the WHERE filter is skipped and every article price row is
			/// returned.
			/// </summary>
			public IEnumerable<IPrice> GetPrices(params int[] articlesIds)
			{
				var query = new SqlQuerySelect();
				var qTable = query.From.Add<ArticlePriceTable>();

				query.Select.Add(qTable.ArticleId, "ArticleId");
				query.Select.Add(qTable.PriceGroupId, "PricesGroupId");
				query.Select.Add(qTable.IsDefault, "IsArticleDefault");
				query.Select.Add(qTable.Net, "NetPrice");
				query.Select.Add(qTable.Gross, "GrossPrice");
				query.Select.Add(qTable.CurrencyId, "CurrencyId");

				if (articlesIds != null && articlesIds.Length > 0)
				{
					query.Where.AddIn(qTable, "article_id", articlesIds);
				}

				return DbManager.Execute<ArticlePriceModel>(query);
			}

			/// <summary>
			/// The inner join keeps only alternative units that have a characteristic row for this
			/// client, and the WHERE clause repeats that client condition.
			/// </summary>
			public IEnumerable<IAlternativeUnit> GetAlternativeUnits(int clientId, params int[] articlesIds)
			{
				var query = new SqlQuerySelect();
				var qTable = query.From.Add<AlternativeUnitTable>();

				var cClient = SqlExpression.LiteralConditionExpression("{0} = cht.unit_id AND cht.client_id={1}", qTable.ID, SqlExpression.Argument(clientId));
				var charQTable = query.Join.AddOnExpression(SqlClauseJoinEntryType.Inner, "tb_article_characteristic", "cht", cClient);

				query.Select.Add(qTable.Id, "AlternativeUnitId");
				query.Select.Add(qTable.Numerator, "Numerator");
				query.Select.Add(qTable.Denominator, "Denominator");
				query.Select.Add(qTable.UnitId, "UnitId");
				query.Select.Add(qTable.ArticleId, "ArticleId");
				query.Select.Add(charQTable.Column("client_id"), "ClientId");

				query.Where.AddEquals(charQTable.Column("client_id"), SqlExpression.Argument(clientId));

				if (articlesIds != null && articlesIds.Length > 0)
				{
					query.Where.AddIn(qTable, "article_id", articlesIds);
				}

				return DbManager.Execute<AlternativeUnit>(query);
			}

			/// <summary>
			/// Starts from the requested group ids and passes GetRecursive a selector returning
			/// each group's parent record. The GroupBy on Id keeps the first entry per id, so a
			/// group reached more than once is returned once, with its parent id so the hierarchy
			/// can be followed.
			/// </summary>
			IEnumerable<IArticlesGroup> IArticlesGroupsProvider.GetGroups(params int[] groupsIds)
			{
				var idsSet = groupsIds.ToHashSet();

				return 
					DbDictionaries.GetArticleGroupsI()
						.Where(x => idsSet.Contains(x.Id))
						.GetRecursive(x => DbDictionaries.GetArticleGroupsI().Where(y => x.ParentId != null && y.Id == x.ParentId.Value))
						.GroupBy(p => p.Id)
						.Select(g => g.FirstOrDefault())
						.Select(x => new ArticleGroup()
						{
							ArticlesGroupId = x.Id,
							ParentGroupId = x.ParentId
						});
			}

			/// <summary>
			/// Same approach as the article group lookup, applied to client groups.
			/// </summary>
			IEnumerable<IClientsGroup> IClientsGroupsProvider.GetGroups(params int[] groupsIds)
			{
				var idsSet = groupsIds.ToHashSet();

				return
					DbDictionaries.GetClientGroups()
						.Where(x => idsSet.Contains(x.Id))
						.GetRecursive(x =>  DbDictionaries.GetClientGroups().Where(y => x.ParentId != null && y.Id == x.ParentId.Value))
						.GroupBy(p => p.Id)
						.Select(g => g.FirstOrDefault())
						.Select(x => new ClientGroup()
						{
							ClientsGroupId = x.Id,
							ParentGroupId = x.ParentId
						});
			}

	        public class MarketingCampaignLimit : IMarketingCampaignLimit
	        {
		        public int ArticleId { get; set; }
		        public int MarketingCampaignId { get; set; }
		        public decimal AmountLeft { get; set; }
	        }

	        /// <summary>
	        /// Returns an empty result when either id list is null or empty, so no query with an
	        /// empty IN list is run.
	        /// </summary>
	        IEnumerable<IMarketingCampaignLimit> IMarketingCampaignsProvider.GetLimits(int[] marketingCampaingsIds, int[] articlesIds)
	        {
		        if (marketingCampaingsIds == null || !marketingCampaingsIds.Any() || articlesIds == null || !articlesIds.Any())
		        {
			        return Enumerable.Empty<IMarketingCampaignLimit>();
		        }

		        var query = new SqlQuerySelect();
		        var qTable = query.From.Add<MarketingCampaignArticleLimitTable>();

		        query.Select.Add(qTable.OrderId, "MarketingCampaignId");
		        query.Select.Add(qTable.ArticleId, "ArticleId");
		        // Remaining quantity is computed in SQL: for example, a maximum of 50 with 12
		        // already used gives 38.
		        query.Select.Add(qTable.MaximumQuantity - qTable.CurrentQuantity, "AmountLeft");

		        query.Where.AddIn(qTable, "order_id", marketingCampaingsIds);
		        query.Where.AddIn(qTable, "article_id", articlesIds);

				return DbManager.Execute<MarketingCampaignLimit>(query);
	        }

	        public class MarketingCampaignClient : IMarketingCampaignClient
	        {
		        public int MarketingCampaignId { get; set; }
		        public int ClientId { get; set; }
	        }

	        /// <summary>
	        /// Returns campaign memberships for the given campaigns, narrowed to one client when a
	        /// client id is supplied; without campaign ids nothing is queried.
	        /// </summary>
	        IEnumerable<IMarketingCampaignClient> IMarketingCampaignsProvider.GetClients(int[] marketingCampaignIds,
		        int? clientId)
	        {
		        if (marketingCampaignIds == null || marketingCampaignIds.Length == 0)
		        {
			        return Enumerable.Empty<IMarketingCampaignClient>();
		        }

		        var query = new SqlQuerySelect();
		        var qTable = query.From.Add<MarketingCampaignMemberTable>();

		        query.Select.Add(qTable.OrderId, "MarketingCampaignId");
		        query.Select.Add(qTable.ClientId, "ClientId");

		        query.Where.AddIn(qTable, "order_id", marketingCampaignIds);

		        if (clientId != null)
		        {
			        query.Where.AddEquals(qTable.Column("client_id"), SqlExpression.Argument(clientId.Value));
		        }

		        // Rows without a client are always excluded, so only real memberships come back.
		        query.Where.AddIsNotNull(qTable.Column("client_id"));

		        return DbManager.Execute<MarketingCampaignClient>(query);
	        }
        }

        /// <summary>
        /// Adds one condition for an optional id column. In the default mode an id matches rows
        /// with that id or a null column, and a missing id matches only null rows. With
        /// useZeroInsteadNull, 0 plays the role of null: an id matches rows with the id or 0, and a
        /// missing id matches only rows with 0.
        /// </summary>
        private static void AddNullableIdCondition(SqlClauseConditionals qWhere, int? id, SqlColumn column, bool useZeroInsteadNull = false)
        {
            if (useZeroInsteadNull)
            {
                if (id.HasValue)
                {
                    qWhere.Add(SqlExpression.In(column, SqlExpression.Argument(id.Value), SqlExpression.Zero));
                }
                else
                {
                    qWhere.AddEquals(column, SqlExpression.Zero);
                }
            }
            else
            {
                qWhere.Add(id.HasValue
                    ? SqlExpression.Or(SqlExpression.IsNull(column), SqlExpression.In(column, new[] { SqlExpression.Argument(id.Value) })) 
                    : SqlExpression.IsNull(column));
            }
        }
    }
}
