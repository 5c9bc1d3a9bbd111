/*
 * Lists the questionnaires of one event, loaded through the repository by the event id given at
 * construction. Each result is wrapped in a row that keeps its list model. Enter opens the focused
 * questionnaire's entity in QuestionnaireVM and refreshes the list when that dialog closes.
 * EventId is kept for QuestionnairesController, which stamps it on new questionnaires.
 */
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Vendo.Entities;
using TalteZa.Models.CRM;
using ELMEVEX.UI.Attributes;
using Allaren.Data.Repositories;

namespace TalteZa.Modules.CRM.Questionnaires.ViewModels
{
	[UIController(typeof(QuestionnairesController))]
	public class QuestionnairesVM : ListVM
	{
		internal int EventId { get; }

		public QuestionnairesVM(int eventId) : base(true)
		{
			EventId = eventId;

			// The loader captures the constructor argument, so every refresh queries the same
			// event.
			Items = new Allaren.Collections.ObjectModel.ReportSource<QuestionnaireListItemModel, QuestionnaireListItemVM>(x => UnitOfWork.Instance.QuestionnaireRepository.GetListForEvent(eventId), model => new QuestionnaireListItemVM(model), 100);

			EnterAction = () =>
			{
				VendoUIManager.ShowDialog(new QuestionnaireVM((this.FocusedItem as QuestionnaireListItemVM).Model.Model), null, x =>
				{
					this.Refresh();
				});
			};
		}

		public override string ToString()
		{
			return "Ankiety";
		}
	}

	public class QuestionnaireListItemVM : DisplayVM, IEntityContainer<Entities.Questionnaire>
	{
		public QuestionnaireListItemModel Model { get; }
		Entities.Questionnaire IEntityContainer<Entities.Questionnaire>.Model => Model.Model;

		public int Id => Model.Id;

		public QuestionnaireListItemVM(QuestionnaireListItemModel model) : base(model.Id, model.Name)
		{
			Model = model;
		}
	}
}
