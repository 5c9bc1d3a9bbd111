/*
 * Maps rows of main.tb_marketing_campaign_member, each pairing an order id with a client id, and
 * gives queries a MarketingCampaignMemberTable naming the same three columns; the table reports id
 * as its id column.
 */
using ELMEVEX;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO.Att;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table("tb_marketing_campaign_member", Schema = "main")]
	public class MarketingCampaignMember
	{
		[Key]
		[Column("id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		[Column("order_id")]
		public int OrderId { get; set; }

		[Column("client_id")]
		public int ClientId { get; set; }
	}

	public class MarketingCampaignMemberTable : AllarenTable
	{
		public SqlColumn Id => Column("id");

		public SqlColumn OrderId => Column("order_id");

		public SqlColumn ClientId => Column("client_id");

		public MarketingCampaignMemberTable() : base("tb_marketing_campaign_member")
		{
		}

		public override string GetIdColumnName() => "id";
	}
}
