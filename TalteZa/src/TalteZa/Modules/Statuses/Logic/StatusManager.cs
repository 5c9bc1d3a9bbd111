/*
 * Changes an entity's status through a chain of callbacks: a status picker, then an editor for the
 * new status record, then a save run in a progress window. Cancelling either dialog, or leaving no
 * status focused, ends the chain with nothing saved. When a controller is given, the entity is
 * synchronized first so the status record can point at its stored id. On success and on failure
 * alike the view model is refreshed with the entity as it stands and a message is shown.
 */
using ELMEVEX.UI;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.ObjectStatuses.ViewModels;
using TalteZa.Modules.Statuses.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;

namespace TalteZa.Modules.Statuses.Logic
{
    public class StatusManager
    {
        /// <summary>
        /// Pass the controller when the entity may not be stored yet; without one the existing
        /// model and its current Id are used as they are.
        /// </summary>
        public static void SetStatus<TLogicEntityVM, TLogicEntity>(TLogicEntityVM vm, EntityController<TLogicEntityVM, TLogicEntity> controller = null) where TLogicEntityVM : LogicEntityVM<TLogicEntity> where TLogicEntity : LogicEntity, ILogicEntity
        {
            VendoUIManager.ShowSelectDialog(new StatusesVM(vm.Model), x =>
            {
                if (x?.FocusedItem == null)
                    return;

                // The record is prefilled with the current user, time, the entity's data type and
                // kind, and the picked status; ObjectId is filled in only after synchronizing.
                var obj = new ObjectStatus
                {
                    EmployeeId = ProfileManager.Instance.Profile.VendoUserID,
                    CreatedAt = System.DateTime.Now,
                    ObjectDataType = vm.Model.GetDataType(),
                    ObjectKind = vm.Model.GetKind(),
                    IsCurrent = true,
                    StatusId = (x.FocusedItem as StatusListItemVM).Id
                };

                VendoUIManager.ShowDialog(new ObjectStatuses.ViewModels.ObjectStatusVM(obj), callback: statusVM => 
                {
                    if (statusVM == null)
                        return;

                    var newEntity = vm.Model;
                    VendoUIManager.ShowProgressWindow(null, Names.Processing, () =>
                    {
                        if(controller != null)
                            newEntity = controller.SynchronizeCore(vm);

                        // A null Id, for example an unsaved entity with no controller, becomes 0
                        // here.
                        obj.ObjectId = newEntity.Id.GetValueOrDefault();
                        // The upsert must report exactly one affected row; any other count throws,
                        // which routes to onError instead of onFinished.
                        if (UnitOfWork.Instance.ObjectStatusRepository.Upsert(obj) != 1)
                            throw new System.Exception("Vendo ERP nie zaakceptowało zmiany stanu dokumentu.");

                        // The status id is taken from the edited dialog result rather than the
                        // picked list item, so a change made in the editor wins.
                        newEntity.StatusId = statusVM.StatusId;
                    },
                    onFinished: () => 
                    {
                        vm.Refresh(newEntity);

                        UIManager.ShowMessage(null, DataStateType.Information, "Zmieniono status");
                    },
                    onError: exception => 
                    {
                        vm.Refresh(newEntity);

                        UIManager.ShowMessage(null, DataStateType.Error, exception.Message);
                    });
                });               
            });
        }
    }
}
