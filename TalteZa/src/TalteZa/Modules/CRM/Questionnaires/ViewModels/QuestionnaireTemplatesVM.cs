/*
 * Builds the template picker used when more than one questionnaire template is available. Each
 * template model from the caller is wrapped in a row that keeps the model, shows its creation time
 * as a column, and passes its id and name to DisplayVM. Items are copied once in the constructor,
 * so later changes to the caller's list do not appear.
 */
using System.Collections.Generic;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.Resources;
using Vendo.Entities;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Questionnaires.ViewModels
{
	public class QuestionnaireTemplatesVM : SelectDisplayVM<QuestionnaireTemplateListItemVM>
	{
		public QuestionnaireTemplatesVM(IList<QuestionnaireTemplateListItemModel> itemsList) : base(false, false)
		{
			// A null itemsList throws NullReferenceException here; an empty one gives an empty
			// picker.
			foreach (var item in itemsList)
			{
				this.Items.Add(new QuestionnaireTemplateListItemVM(item));
			}
		}

		public override string ToString()
		{
			return "Wybierz szablon";
		}
	}

	public class QuestionnaireTemplateListItemVM : DisplayVM, IEntityContainer<QuestionnaireTemplate>
	{
		public QuestionnaireTemplateListItemModel Model { get; }
		QuestionnaireTemplate IEntityContainer<QuestionnaireTemplate>.Model => Model.Model;

		public int Id => Model.Id;

		[UIListColumn, UILayout(0, 1)]
		public System.DateTime CreatedAt => Model.CreatedAt;

		public QuestionnaireTemplateListItemVM(QuestionnaireTemplateListItemModel model) : base(model.Id, model.Name)
		{
			Model = model;
		}
	}
}
