/*
 * Shows a questionnaire's name and an editor for its answers. The editor is created on first
 * access and bound to the entity: it reads QuestionsValues and writes edits back as a new array.
 * It takes field definitions and dictionaries from the questionnaire itself.
 */
using System.Linq;
using TalteZa.Data.Repositories;
using TalteZa.UI.Controllers;
using Allaren.UI;
using TalteZa.Entities;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using TalteZa.Modules.UserFields;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.Questionnaires.ViewModels
{
	[UIController(typeof(Controllers.QuestionnaireController))]
	public class QuestionnaireVM : LogicEntityVM<Entities.Questionnaire>
	{
		[UILayout(0)]
		public string Name => Model.Name;

		private UserFieldsVM _userFields;

		[UILayout(1)]
		[UILabel(Show = false)]
		public UserFieldsVM UserFields
		{
			get
			{
				if (_userFields == null)
					_userFields = new UserFieldsVM(() => Model.QuestionsValues, v => Model.QuestionsValues = v.ToArray(), Allaren.API.DTO.TypDanychRekordu.VendoQuestionnaireQuest, new UserFieldsOptions
					{
						CustomFieldDefinitions = () => (Model.QuestionsDefinitions, Model.QuestionsDictionaries)
					});

				return _userFields;
			}
		}

		public QuestionnaireVM(Entities.Questionnaire model) : base(model) { }

		public override string ToString()
		{
			// Falls back to a fixed caption when the questionnaire has no name.
			return Model.Name ?? "Ankieta";
		}
	}
}
