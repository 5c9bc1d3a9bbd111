using System;
using System.Xml.Serialization;
using Allaren.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	[Table("tb_work", Schema = "main")]
	public class Work : LogicEntity, ILogicEntity
	{
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		[Column("flag")] public int Flag { get; set; }

		[Column("employee_id")] public int EmployeeID { get; set; }

		[Column("connected_object_data_type")] public int ConnectedObjectDataType { get; set; }

		[Column("connected_object_id")] public int ConnectedObjectID { get; set; }

		[Column("start")] public DateTime? Start { get; set; }

		[Column("finish")] public DateTime? Finish { get; set; }
		public override TypDanychRekordu GetDataType() => TypDanychRekordu.praca;
	}
}
