/*
 * Provides the add and delete commands for an event's employee list. Add picks an employee in a
 * selection dialog and edits the new record in an entity dialog. Delete removes the selected rows,
 * or the focused one, through the API. Each command has a Can method built from the view model's
 * write flag, a permission to edit all employees' events, and whether the current profile user
 * owns the event. After a change, the event context reloads its employees and the list is
 * refreshed. The context-menu delete forwards to Delete and CanDelete.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Vendo.Core;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventEmployeesController : ListController
    {
        [DisplayName("Dodaj pracownika")]
        [UICommand(UICommandSection.Details, UIKey.None, 26, Shortcut = UIKey.Insert, Color = "Green", Order = 2)]
        [UIIcon(AwesomeIcons.Plus)]
        public async Task Add(EventEmployeesVM vm)
        {
            // With no selection, nothing is created.
            var employee = await VendoUIManager.ShowSelectDialogAsync(VendoDictionaryType.Employee);
            if (employee == null)
                return;

            // The new record gets the chosen employee, the current event (0 if the event has no id
            // yet) and the to-realization type.
            var employeeEvent = new EventEmployee
            {
                EmployeeId = (int)employee.Key,
                EventId = vm.Context.Model.Id ?? 0,
                EType = EventEmployeeTypes.ToRealization,
            };

            // The editor is initialized with the event owner, the write flag and the event. A null
            // dialog result stops here without refreshing.
            if (await VendoUIManager.ShowDialogAsync(await VendoAsyncClassFactory.CreateEntityVM<EventEmployeeVM, EventEmployee>(employeeEvent, async x => await Task.Run(() =>
            {
                x.SetInitializationParameters(vm.Context.Model.OwnerEmployeeId, vm.CanWrite, vm.Context.Model);
            }))) == null)
                return;

            vm.Context?.RefreshEventEmployes();
            vm.TryRefresh(true);
        }

        public IUICommandStatus CanAdd(EventEmployeesVM vm)
        {
            if (!vm.CanWrite)
                return UICommandStatus.UnavailableHidden;

            // Holders of the all-employees permission may add whoever owns the event.
            if (VendoPermissionManager.HasPermission(UprawnienieTyp.ZdarzeniaWszystkichPracownikowEdycja))
                return UICommandStatus.Available;

            // Otherwise adding is allowed when the event has no owner or the current profile user
            // is the owner.
            return CreateStatus(!vm.Context.Model.OwnerEmployeeId.HasValue
                                || vm.Context.Model.OwnerEmployeeId == ProfileManager.Instance.Profile.VendoUserID);
        }

        [DisplayName("Usuń pracownika")]
        [UIIcon(AwesomeIcons.Trash, Color = "Red")]
        [UICommand("Items", UICommandSection.Context, 58)]
        public Task DeleteContextMenu(EventEmployeesVM vm)
        {
            return Delete(vm);
        }

        public IUICommandStatus CanDeleteContextMenu(EventEmployeesVM vm)
        {
            return CanDelete(vm);
        }

        [DisplayName("Usuń pracownika")]
        [UIIcon(AwesomeIcons.Trash, Color = "Red")]
        [UICommand(UICommandSection.Details, UIKey.None, 64)]
        public async Task Delete(EventEmployeesVM vm)
        {
            if (!await VendoUIManager.ShowConfirmation(NetTranslationsHelper._TX("Czy na pewno usunąć pracowników?")))
                return;

            var employees = vm.SelectedRows.Cast<EventEmployeeListItemVM>();
            // With no selected rows, only the focused item is deleted.
            if (employees?.Any() != true && vm.FocusedItem != null)
                employees = new[] { vm.FocusedItem as EventEmployeeListItemVM };

            // Removing the event's owner employee throws before any row is removed. This applies
            // even when CanDelete allowed the command through the permission.
            if (await employees.AnyAsync(async x => (await x.Model.GetModel()).EmployeeId == vm.Context.Model.OwnerEmployeeId))
                throw new InvalidOperationException(NetTranslationsHelper._TX("Nie można usunąć pracownika głównego"));

            // Rows are removed one API call at a time inside a progress window. Both the event Id
            // and each row's EmployeeId must have values, because .Value is read.
            await VendoUIManager.ShowProgressWindowAsync(this, NetTranslationsHelper._TX("Usuwanie"), async () =>
            {
                foreach (var i in employees)
                    await Task.Run(async () => AllarenApi.CRMZdarzenia.UsunPodzdarzenie(vm.Context.Model.Id.Value, (await i.Model.GetModel()).EmployeeId.Value));
            });

            vm.Context?.RefreshEventEmployes();
            vm.TryRefresh(true);
        }

        public IUICommandStatus CanDelete(EventEmployeesVM vm)
        {
            if (!vm.CanWrite)
                return UICommandStatus.UnavailableHidden;

            // A null selection hides the command.
            if (vm.SelectedRows == null)
                return UICommandStatus.UnavailableHidden;

            if (VendoPermissionManager.HasPermission(UprawnienieTyp.ZdarzeniaWszystkichPracownikowEdycja))
                return UICommandStatus.Available;

            var employees = vm.SelectedRows?.Cast<EventEmployeeListItemVM>();
            if (employees?.Any() != true && vm.FocusedItem != null)
                employees = new[] { vm.FocusedItem as EventEmployeeListItemVM };

            // Without the permission, deletion needs ownership or an ownerless event, and no
            // chosen row may be the owner employee.
            return CreateStatus((!vm.Context.Model.OwnerEmployeeId.HasValue
                                 || vm.Context.Model.OwnerEmployeeId == ProfileManager.Instance.Profile.VendoUserID)
                                && employees.All(x => x.Model.EmployeeId != vm.Context.Model.OwnerEmployeeId));
        }
    }
}
