/*
 * Edits a position of a saved document through UnitOfWork.Instance, and its commands depend on the
 * view model's CanWrite flag. Deletion asks for confirmation, runs the repository delete inside a
 * progress window and closes the card. RefreshByProductionExcel saves the position, reads it back
 * by Id and passes the fresh copy to the view model. Apply and synchronisation are switched off
 * for this controller.
 */
using System;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.Logic;
using Allaren.UI;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Documents.Controllers
{
	[UINavigationMenu("Ok")]
	public class DocumentPositionController : EntityEditableController<DocumentPositionVM, DocumentPosition>
	{
		public IUICommandStatus CanApply(DocumentPositionVM vm) => CreateStatus(false);

		public IUICommandStatus CanOk(DocumentPositionVM vm) => CreateStatus(vm.CanWrite);

		[UIIcon(typeof(AppIcons), nameof(AppIcons.FilterDefault))]
		public async void Delete(DocumentPositionVM vm)
		{
			if (!await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć pozycję dokumentu?"))
				return;
			VendoUIManager.ShowProgressWindow(this, TalteZa.Resources.Names.Delete, onWorking: () => UnitOfWork.Instance.DocumentPositionRepository.Delete(vm.Model),
				onFinished: () =>
				{
					VendoUIManager.Close(this, true);
					UIManager.ShowMessage(this, DataStateType.Information, "Usunięto");
				});
		}

		public IUICommandStatus CanDelete(DocumentPositionVM vm) => CreateStatus(vm.CanWrite);

		protected override bool CanSynchronizeInner(DocumentPositionVM vm) => false;

		public void RefreshByProductionExcel(DocumentPositionVM vm)
		{
			DocumentPosition newModel = null;
			VendoUIManager.ShowProgressWindow(this, null, () =>
			{
				// IsCreated is captured before the upsert, so whether the success message is
				// posted depends on the state before saving.
				var isCreated = vm.Model.IsCreated();
				UnitOfWork.Instance.DocumentPositionRepository.Upsert(vm.Model);
				if (!isCreated)
					UIManager.Post(this, () => UIManager.ShowMessage(this, DataStateType.Success, "Zapisano pozycję"));
				// newModel is written here in the work delegate and read by the finish delegate,
				// which hands it to vm.Refresh. A missing row throws, and the error delegate shows
				// the exception instead.
				newModel = UnitOfWork.Instance.DocumentPositionRepository.Get(vm.Model.Id);
				if (newModel == null)
					throw new Exception("Nie można pobrać rekordu");
			}, () => vm.Refresh(newModel), ex => UIManager.ShowException(this, ex));
		}

		public IUICommandStatus CanRefreshByProductionExcel(DocumentPositionVM vm) => CreateStatus(vm.Article?.ContainsProductionExcel ?? false);

	}
}
