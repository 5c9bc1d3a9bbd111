/*
 * Client list commands: add a new client through a dialog, and create events in bulk for the
 * selected clients. AddEvents chains two dialogs, first date and topic, then event kind. It then
 * upserts one event per selected client.
 */
using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Clients.Logic;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.Events.Logic;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI;

namespace TalteZa.Modules.CRM.Clients.Controllers
{
    [UIHotMenu(nameof(Add))]
    [UINavigationMenu(nameof(AddEvents), nameof(Filter), nameof(Clear))]
    public class ClientsController : ListEntityController<Client>
    {
        #region Add
        [UIIcon(typeof(AppIcons), "Add")]
        [UIStyle(BackgroundColor = "Red")]
        [UIBrowsable(false)]
        public void Add(ClientsVM vm) =>
            AllarenUIManager.ShowDialog(new ClientVM(ClientManager.CreateNew()), callback: x => x.WhenNotNull(vm.Refresh));

        public IUICommandStatus CanAdd()
        {
            // When offline, the command is hidden rather than just disabled.
            if (!AppContext.IsOnline)
                return UICommandStatus.UnavailableHiddenStatus;

            // When online, the command is enabled only if client editing is switched on in
            // settings and the user holds the client-register permission.
            return UICommandStatus.CreateAbsoluteStatus(
                SettingsManager.Current.EnableClientsEdition
                && AllarenPermissionManager.HasPermission(UprawnienieTyp.RejestrKontrahentow));
        }
        #endregion Add

        #region AddEvents

        [UIIcon(typeof(AppIcons), "Tasks")]
        public void AddEvents(ClientsVM vm)
        {
            // The date is prefilled with the current time. A null result means the dialog was
            // cancelled, and nothing further happens.
            AllarenUIManager.ShowDialog(new EventCreateVM() { Date = DateTime.Now }, callback: (select) =>
             {
                 if (select == null) return;
                 AllarenUIManager.ShowSelectDialog(new EventKindsVM(), kind =>
                 {
                     // If no kind is focused, nothing is created and the selection stays as it
                     // was.
                     if (kind?.FocusedRow == null) return;
                     var count = 0;
                     foreach (var item in vm.SelectedRows)
                     {
                         // Rows of any other type are skipped silently.
                         if (item is ClientsItemVM x)
                         {
                             // A failure for one client shows a warning naming that client, and
                             // the loop continues with the rest. Only successful upserts increase
                             // count.
                             try
                             {
                                 var plan = EventManager.CreateNew((int)kind.FocusedRow.Key, x.Model.Id, select.Date);
                                 plan.Topic = select.Topic;
                                 UnitOfWork.Instance.EventRepository.Upsert(plan);
                                 count++;
                             }
                             catch (Exception)
                             {
                                 UIManager.ShowMessage(this, DataStateType.Warning, $"Wystąpił błąd przy tworzeniu zdarzenia dla klienta {x.Name}");
                             }
                         }
                     }
                     // The selection is cleared even if every event failed. The success message
                     // appears only if at least one event was saved, for example 3 of 4.
                     vm.SelectedRows = null;
                     if (count > 0) UIManager.ShowMessage(this, DataStateType.Success, $"Dodano {count} zdarzeń");
                 });
             });
        }

        public IUICommandStatus CanAddEvents(ClientsVM vm)
        {
            // Needs at least one selected row but, unlike Add, does not check whether the app is
            // online.
            return CreateStatus(vm.SelectedRows?.Count > 0);
        }
        #endregion AddEvents
    }
}
