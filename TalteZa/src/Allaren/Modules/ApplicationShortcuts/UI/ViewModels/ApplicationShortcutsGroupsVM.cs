/*
 * Shows shortcut groups as a list and lets the user edit the focused row in a dialog. Rows are
 * loaded from the repository on a background task, and each row model is wrapped in an
 * ApplicationShortcutGroupListItemVM. Pressing Enter turns the focused row into a full
 * ApplicationShortcutGroupVM through AllarenAsyncClassFactory and shows it as a dialog. After the
 * dialog closes, the list refreshes.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.ApplicationShortcuts.Data.Models;
using Allaren.Modules.ApplicationShortcuts.Data.Repositories;
using Allaren.Modules.ApplicationShortcuts.UI.Controllers;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
    [UIController(typeof(ApplicationShortcutsGroupsController))]
    public class ApplicationShortcutsGroupsVM : ListVM
    {
        public ApplicationShortcutsGroupsVM() : base(true)
        {
            // The first delegate runs the repository's List call on the thread pool. The second
            // maps each returned row model to its item view model.
            Items = new ReportSource<ApplicationShortcutGroupListItemModel, ApplicationShortcutGroupListItemVM>(
                x => System.Threading.Tasks.Task.Run(() => TalteZa.Data.UnitOfWork.Instance.ApplicationShortcutGroupRepository.List()),
                x => new ApplicationShortcutGroupListItemVM(x));

            // Does nothing when no row is focused or when the focused item is not a group row.
            EnterAction = async () =>
            {
                if (FocusedItem != null)
                {
                    var vm = FocusedItem as ApplicationShortcutGroupListItemVM;
                    if (vm != null)
                    {
                        // Awaits the entity from the row model, builds the editor view model from
                        // it, and waits for the dialog to close before going on.
                        await AllarenUIManager.ShowDialogAsync<ApplicationShortcutGroupVM>(
                            await AllarenAsyncClassFactory.CreateEntityVM<ApplicationShortcutGroupVM, TalteZa.Entities.ApplicationShortcutGroup>(await vm.Model.GetModel(), null));
                        // Runs only after the dialog has closed, so the list reloads with any
                        // changes made there.
                        TryRefresh(true);
                    }
                }
            };
        }

        public override string ToString() => NetTranslationsHelper._TX("Grupy");
    }

    public class ApplicationShortcutGroupListItemVM : ListItemVM<ApplicationShortcutGroupListItemModel>, IEntityContainer<TalteZa.Entities.ApplicationShortcutGroup>
    {
        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        [UIListColumn(51, Size = 200)]
        [UILayout(47)]
        public override string DisplayName => Model.Name;

        public ApplicationShortcutGroupListItemVM(ApplicationShortcutGroupListItemModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Returns the entity held by the row model, read inside a thread-pool task.
        /// </summary>
        public System.Threading.Tasks.Task<TalteZa.Entities.ApplicationShortcutGroup> GetModel()
        {
            return System.Threading.Tasks.Task.Run(() => Model.Model);
        }
    }
}
