using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.Repositories;
using Allaren.Framework;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Controllers
{
    /// <summary>
    /// The controller of the window of an editable entity: Ok saves the entity and closes the window, Apply saves it and
    /// leaves the window open (closes it too when <see cref="CloseDialogOnSave"/>). The entity is written by the repository
    /// of the current unit (VendoUnitOfWork) whose Upsert takes the entity.
    /// </summary>
    public abstract class EntityEditableController<TViewModel, TEntity> : VendoBaseController
        where TViewModel : VendoBaseVM
        where TEntity : class
    {
        public virtual bool CloseDialogOnSave => false;

        [UICommand(UICommandSection.Dialog, default(UIKey), 10, Color = "Green"), DisplayName("Ok"), UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        public async Task<IUICommandResult> Ok(TViewModel vm)
        {
            await Save(vm);
            return UICommand.RequestClose(true);
        }

        [UICommand(UICommandSection.Dialog, default(UIKey), 11), DisplayName("Zastosuj"), UIIcon(typeof(AppIcons), nameof(AppIcons.Save))]
        public async Task<IUICommandResult> Apply(TViewModel vm)
        {
            await Save(vm);
            return CloseDialogOnSave ? UICommand.RequestClose(true) : null;
        }

        protected async Task Save(TViewModel vm)
        {
            var model = (vm as IEntityViewModel<TEntity>)?.Model ?? (TEntity)(vm as IEntityVM)?.Model;
            var upsert = typeof(TEntity).Assembly.GetTypes()
                .Where(x => x.IsInterface && typeof(IRepository).IsAssignableFrom(x))
                .Select(x => x.GetMethod("Upsert", new[] { typeof(TEntity) }))
                .FirstOrDefault(x => x != null && typeof(Task).IsAssignableFrom(x.ReturnType));
            if (upsert == null)
            {
                // the entities of the TalteZa half: their repository (TalteZa.Data.UnitOfWork) writes them, marked as changed by the user
                (model as ILogicEntity)?.SetUserChanged(true);
                TalteZa.Data.UnitOfWork.Instance.GetRepositoryByEntity<TEntity>().Upsert(model);
                vm.UpdateSavedVersion();
                return;
            }
            var repository = typeof(VendoUnitOfWork).GetMethod(nameof(VendoUnitOfWork.GetRepository)).MakeGenericMethod(upsert.DeclaringType).Invoke(VendoUnitOfWork.Instance, null);

            await (Task)upsert.Invoke(repository, new object[] { model });
            vm.UpdateSavedVersion();
        }
    }
}
