/*
 * Holds a filled questionnaire: its employee, template and event ids and its creation time, plus
 * arrays of question definitions, answer values and dictionaries. GetDataType reports the ankieta
 * record type.
 */
using System;
using Allaren.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX;
namespace TalteZa.Entities
{
	public class Questionnaire : LogicEntity, ILogicEntity
	{
		public int? Id { get; set; }

		public System.DateTime CreatedAt { get; set; }

		public string Name { get; set; }

		public int EmployeeId { get; set; }

		public int TemplateId { get; set; }

		public int EventId { get; set; }

		public override TypDanychRekordu GetDataType() => TypDanychRekordu.ankieta;

		public UserFieldDefinition[] QuestionsDefinitions { get; set; }
		public UserFieldValue[] QuestionsValues { get; set; }
		public UserDictionary[] QuestionsDictionaries { get; set; }
	}
}
