/*
 * Describes the tb_user_dictionary_element table for SQL building. Each property returns the
 * SqlColumn for one column, with the same names UserDictionaryElement maps, and id is reported as
 * the id column.
 */
using TalteZa.Data;

namespace TalteZa.Entities
{
	public class UserDictionaryElementTable : AllarenTable
	{
		public ELMEVEX.Sql.SqlColumn Id => Column("id");
		public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
		public ELMEVEX.Sql.SqlColumn DictionaryId => Column("dictionary_id");
		public ELMEVEX.Sql.SqlColumn Text => Column("text");
		public ELMEVEX.Sql.SqlColumn ArticleId => Column("article_id");
		public ELMEVEX.Sql.SqlColumn Value => Column("value");

		public UserDictionaryElementTable() : base("tb_user_dictionary_element")
		{
		}

		public override string GetIdColumnName()
		{
			return "id";
		}
	}
}
