/*
 * Holds a questionnaire template: its name and description, creation, modification, start and end
 * dates, optional client group, trader and event kind ids, a minimum answer count and a user field
 * set id. GetDataType reports szablon_ankiety.
 */
using System;
using Allaren.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	public class QuestionnaireTemplate : LogicEntity, ILogicEntity
	{
		public int? Id { get; set; }

		public System.DateTime ModificationDate { get; set; }

		public System.DateTime CreatedAt { get; set; }

		public System.DateTime StartDate { get; set; }

		public System.DateTime EndDate { get; set; }

		public int? ClientGroupId { get; set; }

		public int? TraderId { get; set; }

		public int MinimalAnswersCount { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int? EventKind { get; set; }

		public int UserFieldsSetId { get; set; }
		public override TypDanychRekordu GetDataType() => TypDanychRekordu.szablon_ankiety;
	}
}
