/*
 * Exposes the tb_article_group columns as SqlColumn values for query building. Only the table
 * description is defined here, with no matching row class.
 */
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>Grupy towarów</summary>
	public class ArticleGroupTable : VendoTable
	{
		#region DB

		public SqlColumn Id { get { return Column("id"); } }
		public SqlColumn KindId { get { return Column("kind_id"); } }
		public SqlColumn Code { get { return Column("code"); } }
		public SqlColumn Name { get { return Column("name"); } }
		public SqlColumn ParentId { get { return Column("parent_id"); } }

		#endregion DB

		/// <summary>Konstruktor</summary>
		public ArticleGroupTable() : base("tb_article_group") { }

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			// Identifies rows by the same column that the Id property returns.
			return "id";
		}
	}
}
