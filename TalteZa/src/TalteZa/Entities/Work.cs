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

		[Column("total_hours")] public double? TotalHours { get; set; }

		[Column("subject")] public string Subject { get; set; }

		[Column("description")] public string Description { get; set; }

		/// <summary>The work is timed by its start and finish (started and stopped), not entered as hours.</summary>
		public bool StartStop { get => (Flag & 1) != 0; set => Flag = value ? Flag | 1 : Flag & ~1; }

		/// <summary>A bonus work: it carries no hours.</summary>
		public bool Bonus { get => (Flag & 2) != 0; set => Flag = value ? Flag | 2 : Flag & ~2; }

		/// <summary>The timed work is still going on.</summary>
		public bool Current => StartStop && Start != null && Finish == null;

		public double? GetRealTotalHours() => StartStop ? ((Finish ?? DateTime.Now) - Start.GetValueOrDefault()).TotalHours : TotalHours;
		public override TypDanychRekordu GetDataType() => TypDanychRekordu.praca;
	}
}
