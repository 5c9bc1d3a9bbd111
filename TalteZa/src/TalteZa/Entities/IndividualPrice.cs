/*
 * Maps rows of main.tb_individual_price to IndividualPrice and gives query code an
 * IndividualPriceTable whose SqlColumn properties name the same columns. Three booleans on the
 * entity share the one Flag integer at bit positions 0, 1 and 2, read and written through static
 * helpers. The table exposes SQL expressions that test those same positions, so the two classes
 * must change together. The table also builds join data from its UnitId and PackageUnitId columns
 * to AlternativeUnitTable.
 */
using System;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO.Att;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table("tb_individual_price", Schema = "main")]
	public class IndividualPrice
	{
		[Key]
		[Column("id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		[Column("flag")]
		public int Flag { get; set; }

		[Column("article_id")]
		public int? ArticleId { get; set; }

		[Column("client_id")]
		public int? ClientId { get; set; }

		/// <summary>
		/// Property names differ from column names here: ArticleGroupId maps to group1_id, and
		/// below ClientGroupId maps to client_kind_id and MarketingCampainId to action_id; the
		/// table class uses the same pairs.
		/// </summary>
		[Column("group1_id")]
		public int? ArticleGroupId { get; set; }

		[Column("price_group_id")]
		public int? PriceGroupId { get; set; }

		[Column("payment_form_id")]
		public int? PaymentFormId { get; set; }

		[Column("client_kind_id")]
		public int? ClientGroupId { get; set; }

		[Column("level")]
		public int Level { get; set; }

		[Column("discount_cash")]
		public decimal Discount { get; set; }

		[Column("discount_percent")]
		public decimal DiscountPercent { get; set; }

		[Column("currency_id")]
		public int CurrencyId { get; set; }

		[Column("from_date")]
		public DateTime FromDate { get; set; }

		[Column("to_date")]
		public DateTime ToDate { get; set; }

		[Column("action_id")]
		public int? MarketingCampainId { get; set; }

		[Column("unit_id")]
		public int? UnitId { get; set; }

		[Column("created_date")]
		public DateTime CreatedDate { get; set; }

		[Column("discount_type")]
		public int DiscountType { get; set; }

		[Column("minimal_amount")]
		public decimal MinimalAmount { get; set; }

		[Column("discount_usage_type")]
		public int DiscountUsageType { get; set; }

		[Column("package_unit_id")]
		public int? PackageUnitId { get; set; }

		[Column("sale_or_purchase_id")]
		public int? SaleOrPurchaseTypeId { get; set; }

		[Column("application_type")]
		public int? ApplicationType { get; set; }

		/// <summary>
		/// Typed view over the integer DiscountType column; the cast accepts any stored integer, so
		/// a value with no EDiscountType member comes back unchanged rather than failing.
		/// </summary>
		public EDiscountType DicountType
		{
			get => (EDiscountType)DiscountType;

			set { DiscountType = (int)value; }
		}

		/// <summary>
		/// Each flag property delegates to the static pair below and assigns Flag the integer the
		/// setter helper returns.
		/// </summary>
		public bool IsForSale
		{
			get => GetIsForSale(Flag);
			set { Flag = SetIsForSale(Flag, value); }
		}

		public bool IsPromotion
		{
			get => GetIsPromotion(Flag);
			set { Flag = SetIsPromotion(Flag, value); }
		}

		public bool IsOnlyForMarketingCampaingnClients
		{
			get => GetIsOnlyForMarketingCampaingnClients(Flag);
			set { Flag = SetIsOnlyForMarketingCampaingnClients(Flag, value); }
		}

		/// <summary>
		/// The static helpers take and return a raw flag integer, so callers can test or build Flag
		/// values without an entity; positions are 0 for sale, 1 for promotion and 2 for
		/// campaign-only.
		/// </summary>
		public static bool GetIsForSale(int flag) => flag.FlagGetBit(0);

		public static int SetIsForSale(int flag, bool value) => flag.FlagSetBit(0, value);

		public static bool GetIsPromotion(int flag) => flag.FlagGetBit(1);

		public static int SetIsPromotion(int flag, bool value) => flag.FlagSetBit(1, value);

		public static bool GetIsOnlyForMarketingCampaingnClients(int flag) => flag.FlagGetBit(2);

		public static int SetIsOnlyForMarketingCampaingnClients(int flag, bool value) => flag.FlagSetBit(2, value);
	}

	public class IndividualPriceTable : AllarenTable
	{
		public SqlColumn Id => Column("id");

		public SqlColumn Flag => Column("flag");

		public SqlColumn ArticleId => Column("article_id");

		public SqlColumn ClientId => Column("client_id");

		public SqlColumn ArticleGroupId => Column("group1_id");

		public SqlColumn PriceGroupId => Column("price_group_id");

		public SqlColumn PaymentFormId => Column("payment_form_id");

		public SqlColumn ClientGroupId => Column("client_kind_id");

		public SqlColumn Level => Column("level");

		public SqlColumn Discount => Column("discount_cash");

		public SqlColumn DiscountPercent => Column("discount_percent");

		public SqlColumn CurrencyId => Column("currency_id");

		public SqlColumn FromDate => Column("from_date");

		public SqlColumn ToDate => Column("to_date");

		public SqlColumn MarketingCampaignId => Column("action_id");

		public SqlColumn UnitId => Column("unit_id");

		public SqlColumn CreatedDate => Column("created_date");

		/// <summary>
		/// creator_id is available for queries although IndividualPrice has no property for it.
		/// </summary>
		public SqlColumn CreatorId => Column("creator_id");

		public SqlColumn DiscountType => Column("discount_type");

		public SqlColumn MinimalAmount => Column("minimal_amount");

		public SqlColumn DiscountUsageType => Column("discount_usage_type");

		public SqlColumn PackageUnitId => Column("package_unit_id");

		public SqlColumn SaleOrPurchaseTypeId => Column("sale_or_purchase_id");

		public SqlColumn ApplicationType => Column("application_type");

		public IndividualPriceTable() : base("tb_individual_price")
		{
		}

		public override string GetIdColumnName() => "id";

		/// <summary>
		/// These expressions test Flag bits 0, 1 and 2, the same positions the entity helpers use.
		/// </summary>
		public SqlExpression IsForSale => SqlExpression.IsBitOn(Flag, 0);

		public SqlExpression IsPromotion => SqlExpression.IsBitOn(Flag, 1);

		public SqlExpression IsOnlyForMarketingCampaingnClients => SqlExpression.IsBitOn(Flag, 2);

		/// <summary>
		/// Returns the AlternativeUnitTable to join and the join condition, built by CreateJoinData
		/// on UnitId; this overload passes null for the extra condition.
		/// </summary>
		public (AlternativeUnitTable table, SqlCondition condition) AlternativeUnit()
		{
			return this.CreateJoinData<AlternativeUnitTable>(UnitId, null);
		}

		/// <summary>
		/// Same join on UnitId, with additionalCondition given the joined table so the caller can
		/// add its own predicate.
		/// </summary>
		public (AlternativeUnitTable table, SqlCondition condition) AlternativeUnit(Func<AlternativeUnitTable, SqlCondition> additionalCondition)
		{
			return this.CreateJoinData<AlternativeUnitTable>(UnitId, additionalCondition);
		}

		/// <summary>
		/// Keyed on PackageUnitId instead, so one query can join the unit table a second time for
		/// the package unit.
		/// </summary>
		public (AlternativeUnitTable table, SqlCondition condition) PackageAlternativeUnit()
		{
			return this.CreateJoinData<AlternativeUnitTable>(PackageUnitId, null);
		}

		public (AlternativeUnitTable table, SqlCondition condition) PackageAlternativeUnit(Func<AlternativeUnitTable, SqlCondition> additionalCondition)
		{
			return this.CreateJoinData<AlternativeUnitTable>(PackageUnitId, additionalCondition);
		}
	}
}
