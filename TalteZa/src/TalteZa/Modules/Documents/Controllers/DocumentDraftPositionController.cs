/*
 * Edits one position of a draft document held in the offline store. Accepting upserts the position
 * into UnitOfWork.s_offline. Deleting asks for confirmation first, then runs the repository delete
 * inside a progress window and closes the card.
 */
using TalteZa.Entities;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.UI.Controllers;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using Allaren.UI;
using ELMEVEX.Data;
using TalteZa.Data;
using System;
using ELMEVEX.UI;

namespace TalteZa.Modules.Documents.Controllers
{
    [UINavigationMenu("Ok")]
    public class DocumentDraftPositionController : EntityEditableController<DocumentDraftPositionVM, DocumentPosition>
    {
        protected override void OnAccept(DocumentDraftPositionVM vm)
        {
            // The upsert runs before RefreshOfflineModel, so the view model is refreshed only
            // after the position has been written.
            UnitOfWork.s_offline.DocumentPositionRepository.Upsert(vm.Model);
            vm.RefreshOfflineModel();
        }

        public async void Delete(DocumentDraftPositionVM vm)
        {
            bool confirmed = await VendoUIManager.ShowConfirmation(null, "Czy na pewno usunąć pozycję?");
            if (confirmed)
            {
                VendoUIManager.ShowProgressWindow(this, Names.Delete, onWorking: () => UnitOfWork.s_offline.DocumentPositionRepository.Delete(vm.Model),
                    onFinished: () =>
                    {
                        // This delegate runs only after onWorking has finished the delete, so the
                        // card closes and the message appears once the row is gone.
                        VendoUIManager.Close(this, true);
                        UIManager.ShowMessage(this, DataStateType.Information, "Usunięto");
                    });
            }
        }

        public IUICommandStatus CanDelete(DocumentVM vm) => CreateStatus(vm.CanWrite);
    }
}
