/*
 * Base controller for editing one entity through its view model, with Synchronize, shortcut and
 * chat-sharing commands. Synchronize runs SynchronizeCore in a progress window, and
 * SynchronizeCore first saves through SaveCore. When online it then re-reads the entity from the
 * repository; when offline it pushes the entity through VendoSynchronizer. The completion callback
 * refreshes the view model with the returned entity, or closes the view when none comes back.
 * GetUICommandManager adds one command per custom card definition for TEntity.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Vendo.API.DTO.Program.TalteZa;
using Allaren.Data.Integration;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Modules.CustomViews;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.UserActivities;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Controllers
{
    [UINavigationMenu(new[] { "Synchronize" })]
	public abstract class EntityController<TViewModel, TEntity> : TalteZaBaseController, ICustomUICommandManagerProvider where TViewModel : LogicEntityVM<TEntity> where TEntity : class, ILogicEntity
	{
        // result starts as vm.Model and is overwritten by the work callback. The completion
        // callback reads whatever the work callback stored: a null result closes the view instead
        // of refreshing it.
        public void Synchronize(TViewModel vm)
        {
            TEntity result = vm.Model;

            VendoUIManager.ShowProgressWindow(this, Names.Synchronization, () =>
            { 
                result = SynchronizeCore(vm);
            }, () =>
            { 
                if (result != null)
                {
                    vm.Refresh(result);
                }
                else
                {
                    VendoUIManager.Close(this, true);
                }

                // The confirmation message is shown in both branches, including after the view has
                // been closed.
                UIManager.ShowMessage(this, DataStateType.Information, "Zsynchronizowano");
            });
		}

        protected void SaveCore(TViewModel vm)
        {
            // isNew must be captured before the upsert, because it has to reflect the state before
            // the record is saved.
            bool isNew = vm.Model.IsCreated() == false;
            vm.Model.SetUserChanged(true);

            UnitOfWork.Instance.GetRepositoryByEntity<TEntity>().Upsert(vm.Model);

            vm.UpdateSavedVersion();

            if (isNew)
            {
                // Only newly created entities are pushed to recent user activities. Each entry is
                // a tuple of data type, Id (0 when Id is null) and display text.
                UserActivitiesManager.Current.TryPush(Tuple.Create(vm.Model.GetDataType(), vm.Model.Id.GetValueOrDefault(), vm.Model.ToString()));
            }
        }

        protected internal TEntity SynchronizeCore(TViewModel vm)
        {
            try
            {
                SaveCore(vm);

                // The offline path passes CancellationToken.None, so this synchronization cannot
                // be cancelled. Its result is cast to TEntity.
                return AppContext.IsOnline ? UnitOfWork.Instance.GetRepositoryByEntity<TEntity>().Get(vm.Model.Id) : (TEntity)VendoSynchronizer.SynchronizeEntity(vm.Model, System.Threading.CancellationToken.None);
            }
            catch (VendoApiException)
            {
                throw;
            }
            finally
            {
                vm.RefreshRecordModelIfNeeded();
                UIManager.Post(this, vm.RefreshView);
            }
        }

        // Every failing condition hides the command rather than only disabling it. Example:
        // offline, not an example profile, entity already created and the subclass hook returning
        // true gives Available.
        public IUICommandStatus CanSynchronize(TViewModel vm)
        {
            if (!CanSynchronizeInner(vm) || 
                ProfileManager.Instance.Profile.IsExample || 
                AppContext.IsOnline || 
                vm.Model.IsCreated() == false)
            {
               return UICommandStatus.UnavailableHiddenStatus;
            }

            return UICommandStatus.AvailableStatus;
        }

        // Override point for subclasses to refuse synchronization. The default allows it.
        protected virtual bool CanSynchronizeInner(TViewModel vm)
        {
            return true;
        }

        public IUICommandManager GetUICommandManager(Type modelType)
        {
            var commandManager = UICommandManagerProvider.GetDefaultUICommandManager(this, typeof(TViewModel));

            var definitions = CustomViewHelper.GetCardDefinitions(typeof(TEntity));
            if (definitions != null)
            {
                foreach (var definition in definitions)
                {
                    var cmd = new UIDelegateCommand<TViewModel>(RandomHelper.NextIdentity(5), definition.NazwaWyswietlana, x =>
                    {
                        // A definition with no WidodParametrId opens the procedure view with null
                        // parameters. Otherwise it opens with a single key/value pair that carries
                        // the entity's Id as a string.
                        var param = string.IsNullOrWhiteSpace(definition.WidodParametrId)
                            ? null
                            : new[] { new KluczWartoscDTO { Klucz = definition.WidodParametrId, Wartosc = x.Model.Id.ToString() } };
                        UIManager.ShowView(new ViewProcedureVM(definition.Adres, param));

                    });

                    commandManager.RegisterCommand(cmd);
                }
            }

            return commandManager;
        }

        [UIAction(Behavior = UIActionBehavior.None)]
        public virtual void CreateShortcut(TViewModel vm)
        {
            CardManager.ShowCreateApplicationShortcutCard(vm);
        }

        // A shortcut needs the app to be online and the view model to have a non-empty Address. A
        // null vm yields false.
        public virtual IUICommandStatus CanCreateShortcut(TViewModel vm)
        {
            return CreateStatus(AppContext.IsOnline && !string.IsNullOrEmpty(vm?.Address));
        }

        public virtual void SendByChat(TViewModel vm)
        {
            UIManager.ShowView(new SendEntityLinkByChat(vm.Address));
        }

        public virtual IUICommandStatus CanSendByChat(TViewModel vm)
        {
            return CreateStatus(AppContext.IsOnline && !string.IsNullOrEmpty(vm?.Address));
        }
    }
}
