/*
 * Maps rows of main.tb_marketing_campaign_article_limit, each tying an order id and an article id
 * to a maximum and a current quantity. It gives queries a MarketingCampaignArticleLimitTable whose
 * columns match the entity one for one.
 */
using ELMEVEX;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO.Att;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table("tb_marketing_campaign_article_limit", Schema = "main")]
	public class MarketingCampaignArticleLimit
	{
		[Key]
		[Column("id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		[Column("order_id")]
		public int OrderId { get; set; }

		[Column("article_id")]
		public int ArticleId { get; set; }

		/// <summary>
		/// Both quantities are double, so fractional amounts can be stored.
		/// </summary>
		[Column("maximum_quantity")]
		public double MaximumQuantity { get; set; }

		[Column("current_quantity")]
		public double CurrentQuantity { get; set; }
	}

	public class MarketingCampaignArticleLimitTable : AllarenTable
	{
		public SqlColumn Id => Column("id");

		public SqlColumn OrderId => Column("order_id");

		public SqlColumn ArticleId => Column("article_id");

		public SqlColumn MaximumQuantity => Column("maximum_quantity");

		public SqlColumn CurrentQuantity => Column("current_quantity");

		public MarketingCampaignArticleLimitTable() : base("tb_marketing_campaign_article_limit")
		{
		}

		public override string GetIdColumnName() => "id";
	}
}
