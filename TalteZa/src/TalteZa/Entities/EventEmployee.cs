/*
 * Records an employee's part in an event: EventId links the event, while Type and RealizationState
 * are stored as ints and exposed as enums.
 */
using System;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
	public class EventEmployee : LogicEntity, ILogicEntity
	{
		public int EventId { get; set; }
		public int? EmployeeId { get; set; }
		public string Description { get; set; }
		public string Instruction { get; set; }
		public int Type { get; set; }
		public int RealizationState { get; set; }
		public int? Id { get; set; }

		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.ZdarzenieAngazowanyPracownik;
		}

		/// <summary>
		/// Plain casts with no range check, so an int with no matching member passes through
		/// unchanged.
		/// </summary>
		public EventEmployeeTypes EType
		{
			get { return (EventEmployeeTypes) Type; }
			set { Type = (int) value; }
		}

		public EventEmployeeRealizationStates ERealizationState
		{
			get { return (EventEmployeeRealizationStates) RealizationState; }
			set { RealizationState = (int) value; }
		}
	}
}
