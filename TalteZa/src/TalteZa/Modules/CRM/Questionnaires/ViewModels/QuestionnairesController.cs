/*
 * Handles adding and deleting questionnaires in an event's list. Add removes templates already
 * used by the listed questionnaires and then branches on how many remain. None raises an
 * exception, one is used directly, and several open QuestionnaireTemplatesVM so the user can
 * choose. The chosen template becomes a questionnaire saved for the event and current user. Its
 * dialog refreshes the list when it closes.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using TalteZa.Data.Repositories;
using TalteZa.UI.Controllers;
using Allaren.UI;
using TalteZa.Entities;
using ELMEVEX.UI.Attributes;
using Allaren.UI.ViewModels;
using TalteZa.Models.CRM;
using TalteZa.Models;
using TalteZa.Data;

namespace TalteZa.Modules.CRM.Questionnaires.ViewModels
{
	[UIHotMenu(new[] { nameof(QuestionnairesController.Add) })]
	public class QuestionnairesController : ListController
	{
		[UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
		[UIStyle(BackgroundColor = "Red")]
		public void Add(QuestionnairesVM vm)
		{
			// Only questionnaires currently held in vm.Items count, and each contributes its
			// TemplateId to the exclusion set.
			var existingTemplateIds = (vm.Items as IList).Cast<QuestionnaireListItemVM>().Select(x => x.Model.TemplateId).ToArray();
			var templates = UnitOfWork.Instance.QuestionnaireTemplateRepository.List(existingTemplateIds);

			if (templates.Count == 0)
			{
				// This exception is thrown outside any try block in Add, so it leaves Add to
				// whatever invoked the action.
				throw new System.Exception("Brak dostępnych szablonów dla tego zdarzenia.");
			}
			else if (templates.Count == 1)
			{
				this.CreateQuestionnaireAndShowCard(vm, templates.First());
			}
			else
			{
				VendoUIManager.ShowSelectDialog(new QuestionnaireTemplatesVM(templates), x =>
				{
					// A cancelled picker, or one with no focused row, creates nothing.
					if (x?.FocusedRow == null)
						return;

					this.CreateQuestionnaireAndShowCard(vm, x.FocusedRow.Model);
				});
			}
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.Delete))]
		[UIStyle(BackgroundColor = "Red")]
		[UIAction(ContextMember = nameof(QuestionnairesVM.Items), IsPrimary = false)]
		public async void Delete(QuestionnairesVM vm)
		{
			try
			{
				if (vm.FocusedItem is QuestionnaireListItemVM itemVM && await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć ankietę?"))
				{
					// A new entity carrying only the focused row's Id is passed to Delete; no
					// stored entity is loaded first.
					UnitOfWork.Instance.QuestionnaireRepository.Delete(new Entities.Questionnaire { Id = itemVM.Id });
					vm.Refresh();
				}
			}
			catch (System.Exception ex)
			{
				VendoUIManager.TryShowException(this, ex);
			}
		}

		void CreateQuestionnaireAndShowCard(QuestionnairesVM vm, QuestionnaireTemplateListItemModel template)
		{
			try
			{
				var model = UnitOfWork.Instance.QuestionnaireRepository.UpsertReturning(
					new Entities.Questionnaire()
					{
						TemplateId = template.Id,
						EventId = vm.EventId,
						EmployeeId = Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID.GetValueOrDefault(),
						Name = template.Name
					}
				);

				// The list is refreshed whenever the dialog closes, whatever its result.
				VendoUIManager.ShowDialog(new QuestionnaireVM(model), null, x =>
				{
					vm.Refresh();
				});
			}
			catch (System.Exception ex)
			{
				VendoUIManager.TryShowException(this, ex);
			}
		}
	}
}
