/*
 * Describes the main.tb_article_characteristic table in two forms. ArticleCharacteristic holds one
 * row with attribute-mapped properties, and ArticleCharacteristicTable returns the same column
 * names as SqlColumn values for queries. The names are repeated as strings in both classes, so
 * they must be changed together.
 */
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>Cechy towaru</summary>
	[Table("tb_article_characteristic", Schema = "main")]
	public class ArticleCharacteristic
	{
		#region DB

		/// <summary>Id pozycji</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		[Column("article_id")]
		public int ArticleId { get; set; }

		[Column("client_id")]
		public int ClientId { get; set; }

		/// <summary>
		/// Nullable, unlike the unit_id of AlternativeUnit, so a characteristic may carry no unit.
		/// </summary>
		[Column("unit_id")]
		public int? UnitId { get; set; }

		[Column("code")]
		public string Code { get; set; }

		[Column("name")]
		public string Name { get; set; }

		#endregion DB
	}

	/// <summary>Cechy towaru</summary>
	public class ArticleCharacteristicTable : VendoTable
	{
		#region DB

		/// <summary>Id pozycji</summary>
		public SqlColumn Id { get { return Column("id"); } }

		public SqlColumn ArticleId { get { return Column("article_id"); } }

		public SqlColumn ClientId { get { return Column("client_id"); } }

		/// <summary>
		/// Referenced by AlternativeUnitTable only through its own unit_id column, which it passes
		/// to CreateJoinData.
		/// </summary>
		public SqlColumn UnitId { get { return Column("unit_id"); } }

		public SqlColumn Code { get { return Column("code"); } }

		public SqlColumn Name { get { return Column("name"); } }

		#endregion DB

		/// <summary>Konstruktor</summary>
		public ArticleCharacteristicTable() : base("tb_article_characteristic") { }

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			// Same string as the Id column property, so both point at one column.
			return "id";
		}
	}
}
