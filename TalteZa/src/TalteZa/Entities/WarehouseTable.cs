/*
 * Describes tb_warehouse for SQL building, with one SqlColumn per column Warehouse maps. IsDefault
 * tests bit 0 of flag in SQL, the same bit Warehouse.IsDefault reads in memory, so queries and
 * entities agree.
 */
using Allaren.API.DTO;
using TalteZa.Data;
using ELMEVEX.Sql;

namespace TalteZa.Entities
{
	public class WarehouseTable : AllarenTable
	{
		public ELMEVEX.Sql.SqlColumn Id => Column("id");
		public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
		public ELMEVEX.Sql.SqlColumn Code => Column("code");
		public ELMEVEX.Sql.SqlColumn Name => Column("name");
		public ELMEVEX.Sql.SqlColumn Description => Column("description");
		public ELMEVEX.Sql.SqlColumn Available => Column("available");

		public WarehouseTable() : base("tb_warehouse")
		{
		}

		public override string GetIdColumnName()
		{
			return "id";
		}

		public ELMEVEX.Sql.SqlExpression IsDefault => ELMEVEX.Sql.SqlExpression.IsBitOn(Flag, 0);
	}
}
