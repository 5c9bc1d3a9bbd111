/*
 * Describes the tb_user_dictionary table for SQL building, exposing its id and name columns, with
 * id as the key column.
 */
using TalteZa.Data;

namespace TalteZa.Entities
{
	public class UserDictionaryTable : AllarenTable
	{
		public ELMEVEX.Sql.SqlColumn Id => Column("id");
		public ELMEVEX.Sql.SqlColumn Name => Column("name");

		public UserDictionaryTable() : base("tb_user_dictionary")
		{
		}

		public override string GetIdColumnName()
		{
			return "id";
		}
	}
}
