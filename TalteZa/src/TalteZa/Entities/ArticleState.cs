using System;
using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>Stan towaru w magazynie</summary>
	[Table("tb_article_state", Schema = "main")]
	public class ArticleState
	{
		#region DB

		/// <summary>Id rekordu</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		/// <summary>Index towaru</summary>
		[Column("article_id")]
		public int ArticleId { get; set; }

		/// <summary>Index magazynu</summary>
		[Column("warehouse_id")]
		public int WarehouseId { get; set; }

		/// <summary>Stan towaru</summary>
		[Column("quantity_real")]
		public decimal QuantityReal { get; set; }

		/// <summary>Stan towaru</summary>
		[Column("quantity_trader")]
		public decimal QuantityTrader { get; set; }

		/// <summary>Oczekujące</summary>
		[Column("request")]
		public decimal Request { get; set; }

		/// <summary>Oczekujące</summary>
		[Column("expected")]
		public decimal Expected { get; set; }

		#endregion DB
	}
}
