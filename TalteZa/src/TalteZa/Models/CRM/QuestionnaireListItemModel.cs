/*
 * A questionnaire row with its TemplateId and Name; Model reads the Questionnaire from its
 * repository on first access and keeps it while non-null.
 */
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class QuestionnaireListItemModel : IEntityContainer<Questionnaire>
	{
		#region Properties

		public Questionnaire Model => _model ?? (_model = UnitOfWork.Instance.QuestionnaireRepository.Get(Id));

		public int Id { get; set; }

		public int TemplateId { get; set; }

		public string Name { get; set; }

		#endregion

		#region Fields

		private Questionnaire _model;

		#endregion
	}
}
