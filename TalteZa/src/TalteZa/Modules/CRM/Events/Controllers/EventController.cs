/*
 * Runs the commands of the event card. Each public action has a matching Can method that returns
 * an IUICommandStatus, usually built by CreateStatus from the view model, AppContext.IsOnline,
 * permissions or settings. The shared Add and DeleteSelectedItems commands choose an attachment,
 * employee or document handler by the name of the active tab. Server calls go through
 * ProfileManager.Instance.Api.VendoUserContext inside VendoUIManager progress windows, whose
 * second callback runs after the work and refreshes or closes the card. Most async void commands
 * wrap an internal Task method, so ExecuteInternal and CancelInternal can await
 * SetRealizationState and then StopWorkInternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Allaren.Data.Repositories;
using Allaren.Framework;
using TalteZa.Data;
using TalteZa.Data.Integration;
using TalteZa.Data.Repositories;
using TalteZa.Data.Settings;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Modules.CRM.Questionnaires.ViewModels;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Printing;
using TalteZa.Modules.Media;
using TalteZa.Modules.Media.Controllers;
using TalteZa.Modules.Media.Logic;
using TalteZa.UI.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Resources;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Vendo.API.Controllers.VendoUser.CRM;

namespace TalteZa.Modules.CRM.Events.Controllers
{
    /// <summary>
    /// Only the two commands that pick their handler from the active tab are placed in the hot
    /// menu.
    /// </summary>
    [UIHotMenu(hotCommands: new string[] { "Add", "DeleteSelectedItems" } )]
    public class EventController : EntityEditableController<EventVM, Event>
    {
        #region Add
        // The handler is chosen by comparing GroupTabsActiveTab with nameof of the group
        // properties, so the tab names and these property names must stay in step. Any other tab
        // throws NotSupportedException, and CanAdd returns false there so the command is disabled
        // before that can happen.
        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
        [UIStyle(BackgroundColor = "Red")]
        public void Add(EventVM vm)
        {            
            if (vm.GroupTabsActiveTab == nameof(EventVM.GroupAttachmentsAndObjectFiles))
                AddMedia(vm);
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupEmployees))
                AddEmployee(vm);
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupDocuments))
                AddDocument(vm);
            else
                throw new NotSupportedException();
        }

        public IUICommandStatus CanAdd(EventVM vm)
        {
            // Attachments and documents can always be added on their tabs. Employees need the
            // online mode and CanAddEmployeeCore, which means the event has no owner or the
            // current user owns it.
            if (vm.GroupTabsActiveTab == nameof(EventVM.GroupAttachmentsAndObjectFiles))
                return CreateStatus(true);
            else if (AppContext.IsOnline && vm.GroupTabsActiveTab == nameof(EventVM.GroupEmployees) && CanAddEmployeeCore(vm))
                return CreateStatus(true);
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupDocuments))
                return CreateStatus(true);
            else
                return CreateStatus(false);
        }
        #endregion 
        #region DeleteSelectedRows
        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Minus))]
        [UIStyle(BackgroundColor = "Red")]
        public void DeleteSelectedItems(EventVM vm)
        {
            // The handler is chosen by the same tab names as in Add. Unknown tabs throw, and
            // CanDeleteSelectedItems disables the command on those tabs.
            if (vm.GroupTabsActiveTab == nameof(EventVM.GroupAttachmentsAndObjectFiles))
                DeleteSelectedAttachments(vm);
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupEmployees))
                DeleteSelectedEmployees(vm);
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupDocuments))
                DeleteSelectedDocuments(vm);
            else
                throw new NotSupportedException();
        }
        public IUICommandStatus CanDeleteSelectedItems(EventVM vm)
        {
            // Each tab delegates to its own Core check, so the command is enabled only when that
            // tab's selection can be removed.
            if (vm.GroupTabsActiveTab == nameof(EventVM.GroupAttachmentsAndObjectFiles))
                return CreateStatus(CanDeleteSelectedAttachmentsCore(vm));
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupEmployees))
                return CreateStatus(CanDeleteSelectedEmployeesCore(vm));
            else if (vm.GroupTabsActiveTab == nameof(EventVM.GroupDocuments))
                return CreateStatus(CanDeleteSelectedDocumentsCore(vm));
            else
                return CreateStatus(false);
        }
        #endregion
        #region PassOnCase
        [UIAction]
        public void PassOnCase(EventVM vm)
        {
            // This local is shared by both lambdas. The work lambda sets it from the server reply,
            // and the completion lambda reads it to decide between an error message and opening
            // the new event.
            int? createdId = null;
            VendoUIManager.ShowProgressWindow(this, Names.PassOnCase, () =>
            {
                // Pending card changes are synchronized first, so the server passes on the current
                // data; vm.Model.Id.Value requires the event to have an Id.
                SynchronizeCore(vm);
                createdId = ProfileManager.Instance.Api.VendoUserContext.CRMSprawy.PrzekazDalej(new ZdarzeniePrzekazDalejDTO { ZdarzenieID = vm.Model.Id.Value }).ID;
            }, () =>
            {
                if (createdId == null)
                    UIManager.ShowMessage(this, DataStateType.Error, "Nie udało się przekazać");
                else
                {
                    // The event created on the server opens in its own card. When offline, the
                    // local copy of this event is then removed from the repository.
                    CardManager.ShowCard<Lite.Entities.Event>(createdId, model =>
                    {
                        if (!AppContext.IsOnline)
                            UnitOfWork.Instance.EventRepository.Delete(vm.Model);
                    });
                    // This card closes before the success message is shown.
                    VendoUIManager.Close(this, true);
                    UIManager.ShowMessage(this, DataStateType.Success, "Przekazano w sprawie");
                }
            });
        }

        public IUICommandStatus CanPassOnCase(EventVM vm)
        {
            // Passing on requires a non-example profile and an event that belongs to a case and is
            // still open.
            return CreateStatus(ProfileManager.Instance.Profile.IsExample == false &&
                (vm.Model.IsInCase && vm.Model.ERealizationState == ZdarzenieStanRealizacji.Otwarte));
        }
        #endregion
        #region Delete
        [UIAction(Behavior = UIActionBehavior.DefaultAction)]
        public async void Delete(EventVM vm)
        {
            string actionName = Names.Delete;

            // Declining the confirmation returns before any repository work starts.
            if (!await VendoUIManager.ShowConfirmation(message: "Czy na pewno usunąć zdarzenie?")) return;

            // The deletion runs inside the progress window. The second callback closes the card
            // and reports success only after the delete lambda has finished.
            VendoUIManager.ShowProgressWindow(this, actionName, () =>
            {
                UnitOfWork.Instance.EventRepository.Delete(vm.Model);
            }, () =>
            {
                VendoUIManager.Close(this, true);
                UIManager.ShowMessage(this, DataStateType.Success, "Usunięto");
            });
        }

        public IUICommandStatus CanDelete(EventVM vm)
        {
            // Deleting needs the online mode, an event that already has an Id and write access on
            // the card.
            return CreateStatus(AppContext.IsOnline && vm.Model.Id != null && vm.CanWrite);
        }
        #endregion

        #region Zmiana priorytetu
        public async void ChangePriority(EventVM vm)
        {
            try
            {
                //Pobieranie priorytetu z serwera
                int? priority = null;

                // The employee priority currently stored on the server is read for this one event.
                // It is queried as a case or as an event, depending on IsCase.
                await VendoUIManager.ShowProgressWindowAsync(this, "Ładowanie", () =>
                {
                    var priorytety = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Priorytety(new ZdarzeniePriorytetZapytanieDTO
                    {
                        ZdarzeniaID = new[] { vm.Model.Id.GetValueOrDefault() },
                        PriorytetDla = vm.Model.IsCase ? ZdarzeniePriorytetDla.Sprawa : ZdarzeniePriorytetDla.Zdarzenie,
                        PriorytetTyp = ZdarzeniePriorytetTyp.PriorytetPracownika
                    });
                    // When the server returns no records, priority stays null and the dialog below
                    // starts at 0.
                    priority = priorytety.Rekordy.FirstOrDefault()?.Priorytet;
                });

                // The dialog starts with the current priority, or 0 when none was found.
                var vm2 = await VendoUIManager.ShowDialogAsync(new EventSelectPriorityVM { Priority = priority.GetValueOrDefault() }, null);

                //priorytet nie zmieniony
                if (vm2 == null || vm2.Priority == priority)
                    return;

                // Unsaved card edits must be saved before the priority is written. Declining the
                // save aborts the whole priority change.
                if (vm.IsChanged)
                {
                    if (await VendoUIManager.ShowConfirmation("", "Czy zapisać zmiany na karcie zdarzenia?"))
                        await VendoUIManager.ShowProgressWindowAsync(this, "", () => SaveCore(vm));
                    else
                        return;
                }

                //zmieniamy priorytet w lokalnej bazie
                await VendoUIManager.ShowProgressWindowAsync(this, "Zapisywanie priorytetu", () =>
                {
                    // Values below 1 are raised to 1, so 0 or -3 is stored as 1, while 4 stays 4.
                    UnitOfWork.Instance.EventRepository.SetPriority(vm.Model.Id.GetValueOrDefault(), vm2.Priority < 1 ? 1 : vm2.Priority, false, false);
                });

                UIManager.ShowMessage(this, DataStateType.Information, "Zapisano priorytet");
            }
            catch (Exception ex)
            {
                UIManager.ShowException(this, ex);
            }
           
        }
        
        public IUICommandStatus CanChangePriority(EventVM vm)
        {
            // When offline the command is hidden, not merely disabled.
            if (!AppContext.IsOnline)
                return UICommandStatus.UnavailableHiddenStatus;

            // This permission allows changing the priority of every event, whatever its owner.
            if (VendoPermissionManager.HasPermission(UprawnienieTyp.PriorytetZmianaWszystkiego)) //Zmiana priorytetu wszystkich zdarzeń
                return UICommandStatus.AvailableStatus;

            // Without the global permission, only the owner of the event with the own-events
            // permission may change it. An event with no owner therefore hides the command.
            if (vm.Model.OwnerEmployeeId != null && vm.Model.OwnerEmployeeId == ProfileManager.Instance.Profile.VendoUserID && VendoPermissionManager.HasPermission(UprawnienieTyp.PriorytetZmianaWlasnych)) //Zmiana priorytetu własnych zdarzeń
                return UICommandStatus.AvailableStatus;

            return UICommandStatus.UnavailableHiddenStatus;
        }


        #endregion

        #region Mapa godzin/pozycji GPS
        /// <summary>
        /// Pokazuje mape godzin/pozycji GPS dla zdarzenia
        /// </summary>
        /// <param name="vm"></param>
        public void ShowEventGpsHistory(EventVM vm)
        {
            // GetValueOrDefault would pass 0 for an unsaved event, but CanShowEventGpsHistory
            // requires an Id, so the dialog always receives a real event Id.
            VendoUIManager.ShowDialog(new EventGpsHistoryAllVM(vm.Model.Id.GetValueOrDefault(), vm.Model.ClientId));
        }

        public IUICommandStatus CanShowEventGpsHistory(EventVM vm)
        {
            return CreateStatus(AppContext.IsOnline && vm.Model.Id.HasValue);
        }

        #endregion

        #region Metody

        /// <summary>
        /// Tworzy nowy ankietę dla zdarzenia lub pokazuje istniejącą
        /// </summary>
        /// <param name="vm"></param>
        public void OpenOrCreateEventQuestionnaire(EventVM vm)
        {
          VendoUIManager.ShowDialog(new QuestionnairesVM(vm.Model.Id.GetValueOrDefault()));
        }
        
        public IUICommandStatus CanOpenOrCreateEventQuestionnaire(EventVM vm)
        {
            // Questionnaires also need the QuestionnariesSupport setting and a saved event,
            // because the dialog is keyed by the event Id.
            return CreateStatus(AppContext.IsOnline && SettingsManager.Current.QuestionnariesSupport && vm.Model.Id.HasValue);
        }

        // Ok and Apply both follow CanWrite, so a read-only card cannot be saved.
        public IUICommandStatus CanOk(EventVM vm)
        {
            return CreateStatus(vm.CanWrite);
        }
        public IUICommandStatus CanApply(EventVM vm)
        {
            return CreateStatus(vm.CanWrite);
        }
        #endregion
        #region StartWork
        // The progress window reports completion through callbacks, and the TaskCompletionSource
        // turns that into a Task the caller can await.
        internal async Task StartWorkInternal(EventVM vm)
        {
            var tcs = new TaskCompletionSource<bool>();

            VendoUIManager.ShowQuickApiActionProgress(this, Names.StartWork, () =>
            {
                // An event not yet created is saved first, because WorkManager.StartWork needs its
                // Id.
                if (vm.Model.IsCreated() == false)
                    SaveCore(vm);
                WorkManager.StartWork(TypDanychRekordu.Zdarzenie, vm.Model.Id.Value);
            }, async () =>
            {
                // This callback runs after StartWork succeeds; location registration is attempted
                // only when map permissions are granted.
                var registerLocation = false;
                try
                {
                    registerLocation = await MapManager.CheckPermissions();

                    string msg = "Rozpoczęto.";
                    if (registerLocation)
                        msg += " Rejestracja lokalizacji ...";
                    UIManager.ShowMessage(this, DataStateType.Information, msg);

                    vm.RefreshView();

                    // The task completes before location registration begins, so awaiting callers
                    // resume without waiting for the GPS step.
                    tcs.TrySetResult(true);
                }
                catch (Exception e)
                {
                    // When the message or refresh throws, the task is faulted. The later
                    // TrySetResult in finally then has no effect, because a TaskCompletionSource
                    // keeps only its first completion.
                    tcs.TrySetException(e);
                }
                finally
                {
                    tcs.TrySetResult(true);
                }

                // Failures while registering the location are shown to the user and do not affect
                // the task that was already completed.
                if (registerLocation)
                {
                    try
                    {
                        await MapManager.RegisterLocation(vm.Model.Id.Value, TypDanychRekordu.Zdarzenie);
                        UIManager.ShowMessage(this, DataStateType.Information, "Zapisano dane o lokalizacji.");
                    }
                    catch (Exception e)
                    {
                        UIManager.ShowException(this, e);
                    }
                }
            });

            // Exceptions carried by the task are posted back to the UI thread and are not
            // rethrown, so awaiting callers such as StartWork see a normal completion.
            try
            {
                await tcs.Task;
            }
            catch (Exception ex)
            {
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
        }

        public async void StartWork(EventVM vm)
        {
            try
            {
                 // The outer catch covers exceptions thrown by StartWorkInternal itself.
                 await StartWorkInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
        }

        public IUICommandStatus CanStartWork(EventVM vm)
        {
            // Starting requires a plain event (not a case) that is open and is not already the
            // current work.
            return CreateStatus(vm.Model.IsCase == false
                && vm.Model.ERealizationState == ZdarzenieStanRealizacji.Otwarte
                && !WorkManager.IsCurrentWork(TypDanychRekordu.Zdarzenie, vm.Model.Id));
        }
        #endregion
        
        #region StopWork
        // This follows the same pattern as StartWorkInternal, with WorkManager.StopWork passed
        // directly as the work delegate. The task is returned and not awaited here, so a faulted
        // task reaches callers such as ExecuteInternal, CancelInternal and StopWork.
        internal Task StopWorkInternal(EventVM vm)
        {
            var tcs = new TaskCompletionSource<bool>();
            VendoUIManager.ShowQuickApiActionProgress(this, Names.StopWork, WorkManager.StopWork, async () =>
            {
                var registerLocation = false;
                try
                {
                    registerLocation = await MapManager.CheckPermissions();

                    string msg = "Zakończono.";
                    if (registerLocation)
                        msg += " Rejestracja lokalizacji ...";
                    UIManager.ShowMessage(this, DataStateType.Information, msg);

                    vm.RefreshView();

                    // The task completes before location registration; the TrySetResult in finally
                    // has no effect after TrySetException or this call.
                    tcs.TrySetResult(true);
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
                finally
                {
                    tcs.TrySetResult(true);
                }

                if (registerLocation)
                {
                    try
                    {
                        await MapManager.RegisterLocation(vm.Model.Id.Value, TypDanychRekordu.Zdarzenie);
                        UIManager.ShowMessage(this, DataStateType.Information, "Zapisano dane o lokalizacji.");
                    }
                    catch (Exception e)
                    {
                        UIManager.ShowException(this, e);
                    }
                }
            });

            return tcs.Task;
        }

        public async void StopWork(EventVM vm)
        {
            try
            {
                 await StopWorkInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
        }

        public IUICommandStatus CanStopWork(EventVM vm)
        {
            // Stopping also requires a created event, and the event must be the current work item.
            return CreateStatus(vm.Model.IsCase == false
                && vm.Model.IsCreated()
                && vm.Model.ERealizationState == ZdarzenieStanRealizacji.Otwarte
                && WorkManager.IsCurrentWork(TypDanychRekordu.Zdarzenie, vm.Model.Id));
        }
        #endregion
        #region ChangeRealizationState

        public async void Open(EventVM vm)
        {
            try
            {
                await OpenInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
        }
        internal async Task OpenInternal(EventVM vm)
        {
            // The bool result of SetRealizationState is not used when reopening.
            await SetRealizationState(vm, ZdarzenieStanRealizacji.Otwarte);
        }
        public IUICommandStatus CanOpen(EventVM vm)
        {
            // Only cancelled events can be reopened.
            return CreateStatus(vm.Model.ERealizationState == ZdarzenieStanRealizacji.Anulowane);
        }

        public async void Execute(EventVM vm)
        {
            try
            {
                await ExecuteInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
        }

        internal async Task ExecuteInternal(EventVM vm)
        {
            // When required fields are missing, nothing is changed.
            if (vm.CheckRequiredFields())
            {
                // Work is stopped only when the server accepted the new state and this event is
                // the current work, so a finished event does not remain the running work item.
                if (await SetRealizationState(vm, ZdarzenieStanRealizacji.Wykonane) && WorkManager.IsCurrentWork(TypDanychRekordu.Zdarzenie, vm.Model.Id))
                    await StopWorkInternal(vm);
            }
        }

        public IUICommandStatus CanExecute(EventVM vm)
        {
            return CreateStatus(vm.CanWrite);
        }

        public async void Cancel(EventVM vm)
        {
            try
            {
                await CancelInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.Post(this, () => UIManager.ShowException(this, ex));
            }
        }
        internal async Task CancelInternal(EventVM vm)
        {
            if (vm.CheckRequiredFields())
            {
                // This works the same as ExecuteInternal, but sets the cancelled state.
                if (await SetRealizationState(vm, ZdarzenieStanRealizacji.Anulowane) && WorkManager.IsCurrentWork(TypDanychRekordu.Zdarzenie, vm.Model.Id))
                    await StopWorkInternal(vm);
            }
        }
        public IUICommandStatus CanCancel(EventVM vm)
        {
            return CreateStatus(vm.CanWrite);
        }

        private async Task<bool> SetRealizationState(EventVM vm, ZdarzenieStanRealizacji realizationState)
        {
            // Returns true when the server accepted the state and the follow-up steps ran. Returns
            // false when the progress window failed and has already shown the error.
            var tcs = new TaskCompletionSource<bool>();

            //create a locals in case of closed vm 
            Event newEntity = vm.Model;
            // This is set inside the progress lambda from the server's answer; a false value makes
            // that lambda throw.
            bool result = false;
            string signatureBase64 = null;

            // sprawdzamy czy mamy zapisać podpis
            if (realizationState == ZdarzenieStanRealizacji.Wykonane && CanAddSignatureFileCore(vm))
            {
                var signatureRequired = false;
                await VendoUIManager.ShowProgressWindowAsync(this, Names.Processing, () =>
                {
                    // If any file of the event already has a signature file name, the pad is not
                    // shown again.
                    var files = UnitOfWork.Instance.ObjectFileRepository.GetObjectFileListByOwner(vm.Model.GetDataType(), newEntity.Id.Value);
                    signatureRequired = !files.Any(x => SignaturePadManager.IsSignatureFileName(x.Name));
                });

                if (signatureRequired)
                {
                    var signatureVm = await VendoUIManager.ShowDialogAsync(new SignaturePadVM(), null);
                    signatureBase64 = signatureVm?.SignatureBase64;

                    // A missing signature throws before anything is sent, so the state on the
                    // server stays unchanged; the exception reaches the catch in Execute.
                    if (string.IsNullOrEmpty(signatureBase64))
                        throw new System.Exception("Ten rodzaj zdarzenia wymaga podpisania przed zamknięciem");
                }
            }

            var progress = await VendoUIManager.ShowProgressWindowAsync(this, Names.Processing, () =>
            {
                // synchronizujemy ewentualne zmiany
                newEntity = SynchronizeCore(vm);

                // dodajemy załącznik z podpisem (jeżeli istnieje)
                if (!string.IsNullOrEmpty(signatureBase64))
                    UnitOfWork.Instance.ObjectFileRepository.Upsert(SignaturePadManager.CreateSignatureFileEntity(signatureBase64, vm.Model.GetDataType(), newEntity.Id.Value));

                // zmieniamy stan zdarzenia na serwerze
                var dto = new ZdarzenieStanRealizacjiDTO
                {
                    Stan = realizationState,
                    ZdarzenieID = newEntity.Id.Value
                };
                result = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.UstawStanRealizacji(dto);
                // A rejection throws, which makes the progress window fail, and the method returns
                // false.
                if (!result)
                    throw new System.Exception("Vendo ERP nie zaakceptowało zmiany stanu realizacji zdarzenia.");

                // The local state is updated only after the server accepted the change.
                newEntity.ERealizationState = realizationState;
            });
            if (progress.Result == true)
            {
                try
                {
                    // Completed events in offline mode, and every event on an example profile, are
                    // deleted locally and the card is closed. Otherwise the card is refreshed with
                    // the synchronized entity.
                    if ((!AppContext.IsOnline && newEntity.ERealizationState == ZdarzenieStanRealizacji.Wykonane) || ProfileManager.Instance.Profile.IsExample)
                    {
                        UnitOfWork.Instance.EventRepository.Delete(newEntity);
                        VendoUIManager.Close(this, true);
                    }
                    else
                    {
                        // odświeźmy dane na karcie
                        vm.Refresh(newEntity);
                    }

                    UIManager.ShowMessage(this, DataStateType.Information, "Zmieniono stan wykonania");
                }
                catch (Exception ex)
                {
                    // An exception in these follow-up steps faults the task, and the TrySetResult
                    // in finally then has no effect.
                    tcs.TrySetException(ex);
                }
                finally
                {
                    tcs.TrySetResult(true);
                }
            }
            else
                tcs.TrySetResult(false); // the progress window has shown the error
            return await tcs.Task;
        }

        #endregion

        #region Reply
        internal async Task ReplyInternal(EventVM vm)
        {
            var communicationService = VendoDependencyManager.Get<ICommunicationService>();
            // vm.Model.Mail is dereferenced without a null check, so a reply needs mail data. The
            // reply goes to the sender's address with "Re: " before the topic.
            await communicationService.SendEmail(vm.Model.Mail.FromAddressName, $"Re: {vm.Model.Mail.Topic}", null, false);
        }
        public IUICommandStatus CanReply(EventVM vm)
        {
            // Reply and Forward are offered only for events whose kind is email.
            return CreateStatus(vm.Model.KindId == (int)ZadarzenieRodzaj.Email);
        }

        public async void Reply(EventVM vm)
        {
            try
            {
                await ReplyInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.ShowException(this, ex);
            }
        }

        #endregion
        #region Forward
        internal async Task ForwardInternal(EventVM vm)
        {
            var communicationService = VendoDependencyManager.Get<ICommunicationService>();
            var msg = communicationService.CreateEmailModel();
            // When Mail is null, the subject becomes "Fwd: " and the content is null.
            msg.Subject = $"Fwd: {vm.Model.Mail?.Topic}";
            msg.Content = vm.Model.Mail?.HtmlContent;
            msg.IsContentHtml = true;
            // Attachments of the event are copied into the message; entries with blank Content are
            // skipped.
            foreach (var attachment in UnitOfWork.Instance.AttachmentRepository.GetByOwner(TypDanychRekordu.Zdarzenie, vm.Model.Id.Value))
            {
                if (!string.IsNullOrWhiteSpace(attachment.Content))
                {
                    msg.AddAttachment(attachment.Content, attachment.Name);
                }
            }
            await communicationService.SendEmail(msg);
        }

        public IUICommandStatus CanForward(EventVM vm)
        {
            return CreateStatus(vm.Model.KindId == (int)ZadarzenieRodzaj.Email);
        }

        public async void Forward(EventVM vm)
        {
            try
            {
                await ForwardInternal(vm);
            }
            catch (Exception ex)
            {
                UIManager.ShowException(this, ex);
            }
        }
        #endregion

        #region Attachments
        /// <summary>
        /// Dodaje obraz lub załącznik do karteoteki
        /// </summary>
        /// <param name="vm"></param>
        [UIBrowsable(false)]
        public void AddMedia(EventVM vm)
        {
            // The user picks one MediaOperationTypes value, and the chosen operation adds the
            // media to the card's attachment list.
            VendoUIManager.ShowSelectDialog<EnumDictionaryVM>(new EnumDictionaryVM(typeof(MediaOperationTypes), false, null, null),
                x =>
                {

                    // A closed dialog or one with no focused item adds nothing.
                    if (x?.FocusedItem == null) return;
                    if ((x?.FocusedItem as DisplayVM)?.Key is MediaOperationTypes operationType)
                        MediaManager.AddAttachmentToEntity(vm, operationType, vm.AttachmentsAndObjectFiles);
                });
        }
        /// <summary>
        /// Kasuje zaznaczone załączniki
        /// </summary>
        /// <param name="vm"></param>
        [UIBrowsable(false)]
        public void DeleteSelectedAttachments(EventVM vm)
        {
            // The selected rows are cast to AttachmentOrObjectFileItemVM; Cast throws if a row has
            // another type.
            AttachmentsAndObjectFilesController.DeleteItems( vm.AttachmentsAndObjectFiles as AttachmentsAndObjectFilesVM, vm.AttachmentsAndObjectFiles?.SelectedRows.Cast<AttachmentsAndObjectFilesVM.AttachmentOrObjectFileItemVM>().ToList());
        }
        public bool CanDeleteSelectedAttachmentsCore(EventVM vm)
        {
            // A null SelectedRows gives null > 0, which is false, so nothing selected disables
            // deletion.
            return vm.AttachmentsAndObjectFiles.SelectedRows?.Count > 0;
        }
        #endregion

        #region Printing
        public void Print(EventVM vm)
        {

            // Unsaved edits are saved first, so the printout reflects the card.
            if (vm.IsChanged)
            {
                this.Save(vm);
            }

            PrintingManager.PrintEntity(vm.Model);
        }
        public IUICommandStatus CanPrint(EventVM vm)
        {
            return CreateStatus(PrintingManager.CanPrintEntityBase(vm.Model));
        }
        #endregion

        #region Signatures
        public async void AddSignatureFile(EventVM vm)
        {
            try
            {
                // A new event is saved first, so the signature has an Id to attach to.
                if (vm.Model.IsCreated() == false)
                    Save(vm); // zapisujemy kartotekę, żeby móc dodać podpis

                await SignaturePadManager.AddSignatureToObject<Event>(vm);
            }
            catch (Exception e)
            {
                VendoUIManager.TryShowException(this, e);
            }
        }

        public IUICommandStatus CanAddSignatureFile(EventVM vm)
        {
            return CreateStatus(CanAddSignatureFileCore(vm));
        }

        private bool CanAddSignatureFileCore(EventVM vm)
        {
            // All three conditions must hold. When no setting exists for this event kind, the
            // null-conditional gives null and the comparison with true fails.
            return vm.Model.ERealizationState == ZdarzenieStanRealizacji.Otwarte && 
                SettingsManager.Current.EventsUseSignaturePad && 
                SettingsManager.Current.SupportedEventsSettings.FirstOrDefault(x => x.EventKind == vm.Model.KindId)?.UseSignaturePad == true;
        }

        #endregion

        #region Employees
        /// <summary>
        /// Dodaje wybranego pracownika do karteoteki
        /// </summary>
        /// <param name="vm"></param>
        [UIBrowsable(false)]
        public void AddEmployee(EventVM vm)
        {
            (vm.Employees as EventEmployeesVM).AddNew();
        }
        /// <summary>
        /// Kasuje wybranego pracownika z karteoteki
        /// </summary>
        /// <param name="vm"></param>
        [UIBrowsable(false)]
        public async void DeleteSelectedEmployees(EventVM vm)
        {
            try
            {
                // Declining the confirmation returns without changes.
                if (!await VendoUIManager.ShowConfirmation("Czy na pewno usunąć pracowników?", ""))
                    return;
                // These guards repeat CanDeleteSelectedEmployeesCore. The owner can never be
                // removed, and throwing InvalidOperationException ends in TryShowException.
                if (vm.Employees.SelectedRows == null)
                    throw new InvalidOperationException();

                // This is a lazy sequence, enumerated again by the Any check and by the loop
                // inside the progress lambda.
                var employees = vm.Employees.SelectedRows.Cast<EventEmployeeListItemVM>();
                if (employees.Any(x => x.Model.Model.EmployeeId == vm.Model.OwnerEmployeeId))
                    throw new InvalidOperationException(); //nie można usunąc pracownika (właściciela) zdarzenia

                VendoUIManager.ShowProgressWindow(this, "Usuwanie", () =>
                {
                    foreach (var item in employees)
                    {
                        // Each selected employee is removed by a separate server call, keyed by
                        // the event Id and the employee Id.
                        ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.UsunPodzdarzenie(vm.Model.Id.Value, item.Model.Model.EmployeeId.Value);
                    }
                }, () =>
                {
                    vm.Employees.Refresh();
                });
            }
            catch (Exception ex)
            {
                VendoUIManager.TryShowException(this, ex);
            }
        }

        [UIBrowsable(false)]
        public bool CanDeleteSelectedEmployeesCore(EventVM vm)
        {
            // Only the owner, or any user when the event has no owner, may remove employees.
            if (vm.Model.OwnerEmployeeId != null && vm.Model.OwnerEmployeeId != ProfileManager.Instance.Profile.VendoUserID)
                return false;

            // Worked example: the owner is 7 and the selected rows are 3 and 7. All returns false,
            // so the command is disabled; selecting only 3 enables it.
            return vm.Employees.SelectedRows?.Count > 0 && vm.Employees.SelectedRows?.Cast<EventEmployeeListItemVM>().All(x => x.Model.Model.EmployeeId != vm.Model.OwnerEmployeeId) == true;
        }

        [UIBrowsable(false)]
        public bool CanAddEmployeeCore(EventVM vm)
        {
            return vm.Model.OwnerEmployeeId == null || vm.Model.OwnerEmployeeId == ProfileManager.Instance.Profile.VendoUserID;
        }
        #endregion

        #region Powiązani

        [UIBrowsable(false)]
        public void AddDocument(EventVM vm)
        {
            // An event not yet in Vendo is saved first, so the new document can be linked to its
            // Id.
            if (!vm.Model.IsInVendo()) SaveCore(vm);

            CardManager.ShowCreateDocumentCard(null, vm.Model.ClientId, vm.Model.Id, vm.Model.OrderId, onOk: x =>
            {
                // The document list is refreshed only when the create dialog returns a document.
                if (x != null)
                    vm.Documents.Refresh();
            });
        }

        [UIBrowsable(false)]
        public async void DeleteSelectedDocuments(EventVM vm)
        {
            try
            {
                if (!await VendoUIManager.ShowConfirmation("Czy na pewno usunąć zaznaczone pozycje?", ""))
                    return;

                if (vm.Documents.SelectedRows == null)
                    throw new InvalidOperationException();
                // The ids are enumerated lazily, inside the progress lambda.
                var ids = vm.Documents.SelectedRows.Cast<DocumentsItemVM>().Select(x => x.Id);

                VendoUIManager.ShowProgressWindow(this, "Usuwanie", () =>
                {
                    foreach (var item in ids)
                    {
                        // Each selected document link is removed by its own server call, with
                        // object type Dokument.
                        ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.UsunPowiazanie(new ZdarzeniePowiazanieUsuniecieDTO
                        {
                            ZdarzenieID = vm.Model.Id.Value,
                            ObiektID = item,
                            ObiektTyp = TypDanychRekordu.Dokument
                        });
                    }
                }, () =>
                {
                    vm.Documents.Refresh();
                });
            }
            catch (Exception ex)
            {
                VendoUIManager.TryShowException(this, ex);
            }
        }
        public bool CanDeleteSelectedDocumentsCore(EventVM vm)
        {
            return vm.Documents.SelectedRows?.Count > 0;
        }
        #endregion

        /// <summary>
        /// Tworzy kontrolę w systemie Vendo
        /// </summary>
        /// <param name="vm"></param>
        public void Inspection(EventVM vm)
        {
            // This local function asks the server for an inspection for this event and the current
            // user; the same query runs before and after creation.
            ZdarzenieKontrolaDTO Inspection()
            {
                return ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Kontrola(new ZdarzenieKontrolaZapytanieDTO
                {
                    ZdarzenieID = vm.Model.Id.Value,
                    PracownikID = ProfileManager.Instance.Profile.VendoUserID.Value
                });
            }

            ZdarzenieKontrolaDTO inspection = null;
            inspection = Inspection();

            // When no inspection exists yet, one is added and the query is repeated.
            if (inspection == null)
            {
                ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.DodajKontrole(new ZdarzenieKontrolaDodajDTO
                {
                    ZdarzenieID = vm.Model.Id.Value,
                    PracownikID = ProfileManager.Instance.Profile.VendoUserID.Value
                });

                inspection = Inspection();
            }

            // Both a null reply and a reply without an inspection end the command with an
            // exception.
            if (inspection == null || inspection.Kontrola == null)
            {
                throw new InvalidOperationException("Nie udało się utworzyć kontroli");
            }

            CardManager.ShowCard(inspection.Kontrola.ReadEvent());
        }

        [UIBrowsable(false)]
        public void OrderLinkCommand(EventVM vm)
        {
            // The linked order opens only when both its Id and its type are known; otherwise the
            // command does nothing.
            if (vm.Model.OrderId == null || vm.Model.EOrderType == null)
                return;

            var order = UnitOfWork.Instance.OrderRepository.Get((EOrderType)vm.Model.EOrderType, vm.Model.OrderId.Value);
            CardManager.ShowCard(order);
        }
        protected override void OnAccept(EventVM vm)
        {
            // After the base accept logic runs, the view is refreshed so the card shows the
            // accepted state.
            base.OnAccept(vm);
            vm.RefreshView();
        }
    }
}
