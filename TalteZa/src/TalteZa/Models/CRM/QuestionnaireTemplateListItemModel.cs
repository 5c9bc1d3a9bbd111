/*
 * A questionnaire template row with name, creation time and UserFieldsSetId; Model loads the
 * QuestionnaireTemplate by Id once and reuses it, querying again only while the lookup returns
 * null.
 */
using System;

using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class QuestionnaireTemplateListItemModel : IEntityContainer<QuestionnaireTemplate>
	{
		#region Properties

		public QuestionnaireTemplate Model => _model ?? (_model = UnitOfWork.Instance.QuestionnaireTemplateRepository.Get(Id));

		public int Id { get; set; }

		public string Name { get; set; }

		public DateTime CreatedAt { get; set; }

		public int UserFieldsSetId { get; set; }
		#endregion

		#region Fields

		private QuestionnaireTemplate _model;

		#endregion
	}
}
