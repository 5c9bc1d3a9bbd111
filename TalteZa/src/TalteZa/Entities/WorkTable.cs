/*
 * Describes tb_work for SQL building with its id, flag, employee, connected object and start and
 * finish columns.
 */
using Allaren.API.DTO;
using TalteZa.Data;

namespace TalteZa.Entities
{
	public class WorkTable : AllarenTable
	{
		public ELMEVEX.Sql.SqlColumn Id => Column("id");
		public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
		public ELMEVEX.Sql.SqlColumn EmployeeId => Column("employee_id");
		/// <summary>
		/// Reads the connected_object_data_type column, which the Work entity exposes as
		/// ConnectedObjectDataType.
		/// </summary>
		public ELMEVEX.Sql.SqlColumn ConnectedObjectType => Column("connected_object_data_type");
		public ELMEVEX.Sql.SqlColumn ConnectedObjectID => Column("connected_object_id");
		public ELMEVEX.Sql.SqlColumn Start => Column("start");
		public ELMEVEX.Sql.SqlColumn Finish => Column("finish");

		public WorkTable() : base("tb_work")
		{
		}

		public override string GetIdColumnName()
		{
			return "id";
		}
	}
}
