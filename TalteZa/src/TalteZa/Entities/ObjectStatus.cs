/*
 * Holds one status entry of an object: the object id, its data type and optional kind, the status
 * id, a description, the creation time, whether it is current and an optional employee.
 * GetDataType reports it as the status_obiektu record type.
 */
using System;
using System.Xml.Serialization;
using Allaren.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	/// <summary>
	/// Status obiektu z kolumny m_status lub statusu obiektu pochodzącego ze zdarzenia
	/// </summary>
	public class ObjectStatus : LogicEntity, ILogicEntity
	{
		public int? Id { get; set; }

		public int ObjectId { get; set; }
		public TypDanychRekordu ObjectDataType { get; set; }
		public int? ObjectKind { get; set; }
		public int StatusId { get; set; }
		public string Description { get; set; }
		public DateTime CreatedAt { get; set; }
		public bool IsCurrent { get; set; }
		public int? EmployeeId { get; set; }
		public string Name { get; set; }

		public override TypDanychRekordu GetDataType() => TypDanychRekordu.status_obiektu;
	}
}
