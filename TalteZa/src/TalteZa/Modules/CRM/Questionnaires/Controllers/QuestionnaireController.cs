/*
 * Deletes the questionnaire shown in QuestionnaireVM after the user confirms, then closes the
 * dialog with a true result. Declining leaves the dialog open. Exceptions from the confirmation,
 * the delete or the close are shown to the user rather than escaping the async void method.
 */
using System;
using ELMEVEX.UI.Attributes;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Questionnaires.ViewModels;
using TalteZa.Modules.UserFields;
using TalteZa.UI.Controllers;
using Allaren.UI;

namespace TalteZa.Modules.CRM.Questionnaires.Controllers
{
	public class QuestionnaireController : EntityEditableController<QuestionnaireVM, Entities.Questionnaire>
	{
		public async void Delete(QuestionnaireVM vm)
		{
			try
			{
				if (!await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć ankietę?"))
					return;

				UnitOfWork.Instance.QuestionnaireRepository.Delete(vm.Model);

				VendoUIManager.Close(this, true);
			}
			catch (Exception ex)
			{
				VendoUIManager.TryShowException(this, ex);
			}
		}
	}
}
