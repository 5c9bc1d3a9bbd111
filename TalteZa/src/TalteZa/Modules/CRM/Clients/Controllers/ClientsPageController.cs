/*
 * Commands for the clients list page: adding a client, adding events for every selected client at
 * once, and finding clients by identification numbers. Adding is offered only online, and only
 * when both the clients-edition setting and the register permission allow it. The
 * identification-number search uses the same rule.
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
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.UI;

namespace TalteZa.Modules.CRM.Clients.Controllers
{
    [UIDisplay(typeof(Names))]
    [UIHotMenu(nameof(Add))]
    [UINavigationMenu(nameof(AddEvents), nameof(Filter))]
    public class ClientsPageController : ListAllEntityController<Client>
    {
        #region Add
        [UIIcon(typeof(AppIcons), "Add")]
        [UIStyle(BackgroundColor = "Red")]
        [UIBrowsable(false)]
        public void Add(ClientsPageVM vm) =>
            AllarenUIManager.ShowDialog(new ClientVM(ClientManager.CreateNew()), callback: x => x.WhenNotNull(vm.Clients.Refresh));

        /// <summary>
        /// Offline the command is hidden. Online its status depends on the setting and the
        /// permission together.
        /// </summary>
        public IUICommandStatus CanAdd(ClientsPageVM vm)
        {
            if (!AppContext.IsOnline)
                return UICommandStatus.UnavailableHiddenStatus;

            return UICommandStatus.CreateAbsoluteStatus(
                SettingsManager.Current.EnableClientsEdition
                && AllarenPermissionManager.HasPermission(UprawnienieTyp.RejestrKontrahentow));
        }
        #endregion Add

        #region AddEvents

        [UIIcon(typeof(AppIcons), "Tasks")]
        public void AddEvents(ClientsPageVM vm)
        {
            // Two dialogs run in sequence: the event data, with the date preset to now, then the
            // event kind. A null result from the first, or no focused kind in the second, ends
            // without creating anything.
            AllarenUIManager.ShowDialog(new EventCreateVM() { Date = DateTime.Now }, callback: (select) =>
            {
                if (select == null) return;
                AllarenUIManager.ShowSelectDialog(new EventKindsVM(), kind =>
                {
                    if (kind?.FocusedRow == null) return;
                    var count = 0;
                    // Creates one event for each selected row that is a ClientsItemVM. A failure
                    // for one client shows a warning and the loop moves on. For example, three
                    // selected rows with one failure give one warning and "Dodano 2 zdarzeń".
                    foreach (var item in vm.Clients.SelectedRows)
                    {
                        if (item is ClientsItemVM x)
                        {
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
                    // The selection is cleared after the loop, whether or not any events were
                    // created.
                    vm.Clients.SelectedRows = null;
                    if (count > 0) UIManager.ShowMessage(this, DataStateType.Success, $"Dodano {count} zdarzeń");
                });
            });
        }

        public IUICommandStatus CanAddEvents(ClientsPageVM vm)
        {
            // A null selection compares as false, so the command needs at least one selected row.
            return CreateStatus(vm.Clients.SelectedRows?.Count > 0);
        }
        #endregion AddEvents

        public async void AddByClientIdentificationNumbers(ClientsPageVM vm)
        {
            try
            {
                await AllarenUIManager.ShowDialogAsync(new FindClientByIdentificationNumbersVM());
                // The list is refreshed after the dialog closes, whatever it returned. Any
                // exception is shown instead of escaping the async void method.
                vm.Clients.Refresh();
            }
            catch (Exception ex)
            {
                AllarenUIManager.TryShowException(this, ex);
            }
        }

        public IUICommandStatus CanAddByClientIdentificationNumbers(ClientsPageVM vm)
        {
            return CanAdd(vm);
        }
    }
}
