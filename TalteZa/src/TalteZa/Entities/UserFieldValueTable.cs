/*
 * Describes tb_user_field_value for SQL building, exposing the id, owner_id, owner_data_type,
 * value and description columns, and reports id as its id column.
 */
using TalteZa.Data;
using ELMEVEX.Sql;
using Allaren.API.DTO;

namespace TalteZa.Entities
{
	public class UserFieldValueTable : AllarenTable
	{
		public ELMEVEX.Sql.SqlColumn Id => Column("id");
		public ELMEVEX.Sql.SqlColumn OwnerId => Column("owner_id");
		public ELMEVEX.Sql.SqlColumn OwnerDataType => Column("owner_data_type");
		public ELMEVEX.Sql.SqlColumn Value => Column("value");
		public ELMEVEX.Sql.SqlColumn Description => Column("description");

		public UserFieldValueTable() : base("tb_user_field_value")
		{
		}

		public override string GetIdColumnName()
		{
			return "id";
		}
	}
}
