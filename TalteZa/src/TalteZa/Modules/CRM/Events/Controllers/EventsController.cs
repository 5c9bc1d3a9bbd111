/*
 * Drives the event list: adding events, moving or copying them by a day and hour offset, switching
 * between calendar and priority views, stepping the calendar, reordering priorities, and starting,
 * stopping or executing the focused event. Each public command X has a CanX method that returns
 * its availability. Move, copy and priority changes run as ExecutionPlan steps behind a progress
 * window and refresh the view model when the plan completes. Actions on a single event go to a new
 * EventController that wraps the focused row's model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
// Allaren:
using Allaren.API.DTO.CRM;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Logic;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.Logic;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using TalteZa.Modules.Documents.Logic;
using Allaren.UI;

namespace TalteZa.Modules.CRM.Events.Controllers
{
	[UIDisplay(typeof(Names))]
	[UINavigationMenu(nameof(MovePrevious), nameof(SetToday), nameof(MoveForward), nameof(SetHighestPriority), nameof(SetHigherPriority), nameof(SetPriority), nameof(SetLowerPriority), nameof(SetLowestPriority), "Clear")]
	[UIHotMenu(nameof(Add), nameof(AddWithProcedure))]
	public class EventsController : ListEntityController<Event>
	{
		[UIBrowsable(false)]
		[UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
		[UIStyle(BackgroundColor = "Red")]
		public void Add(EventsVM vm)
		{
			// Start is the later of the current interval's start and now. If there is no interval,
			// the lifted comparison is false, so start falls back to DateTime.Now.
			DateTime start = (vm.CurrentInterval?.Start > DateTime.Now ? vm.CurrentInterval?.Start : DateTime.Now) ?? DateTime.Now;
			// Today gets the next full hour, so at 14:25 the event starts at 15:00. At 23:xx the
			// hour becomes 24, and AddHours rolls the date over to midnight of the next day. Any
			// later day starts at 08:00.
			int hour = (start.Date == DateTime.Now.Date) ? (start.Hour + 1) : 8;
			DateTime date = start.Date.AddHours(hour);
			// Start and end are the same moment, and the list refreshes only when the card is
			// confirmed.
			CardManager.ShowCreateEventCard(startDate: date, endDate: date, commisioned: vm.IsCommissioned, onOk: y => vm.Refresh());
		}
		public IUICommandStatus CanAdd(EventsVM vm) => CanEdit(vm);

		[UIBrowsable(false)]
		[UIIcon(typeof(AppIcons), nameof(AppIcons.Add))]
		[UIStyle(BackgroundColor = "Blue")]
		public void AddWithProcedure(EventsVM vm)
		{
			AllarenUIManager.ShowDialog(new CaseProceduresVM());
		}

		public IUICommandStatus CanAddWithProcedure(EventsVM vm)
		{
			// Unlike the other add command, this is gated on being online rather than on edit
			// permission.
			return CreateStatus(AppContext.IsOnline);
		}

		/// <summary>
		/// Passing null rows makes MoveCore work from a date range instead of the selection.
		/// </summary>
		public void Copy(EventsVM vm) => MoveCore(vm, null, MoveOrCopy.Copy);

		public IUICommandStatus CanCopy(EventsVM vm) => CanEdit(vm);

		public void Move(EventsVM vm) => MoveCore(vm, null, MoveOrCopy.Move);

		public IUICommandStatus CanMove(EventsVM vm) => CanEdit(vm);

		/// <summary>
		/// Rows are copied into a list before the dialog opens, so later selection changes do not
		/// affect the operation.
		/// </summary>
		public void MoveSelected(EventsVM vm) { if(vm.SelectedRows == null) return; MoveCore(vm, vm.SelectedRows.Cast<EventsItemBaseVM>().ToList(), MoveOrCopy.Move); }

		public IUICommandStatus CanMoveSelected(EventsVM vm) => CreateStatus(AllarenPermissionManager.CanEditEvents && vm.SelectedRows != null && vm.SelectedRows.Count > 0);

		public void CopySelected(EventsVM vm) { if(vm.SelectedRows == null) return; MoveCore(vm, vm.SelectedRows.Cast<EventsItemBaseVM>().ToList(), MoveOrCopy.Copy); }

		public IUICommandStatus CanCopySelected(EventsVM vm) => CreateStatus(AllarenPermissionManager.CanEditEvents && vm.SelectedRows != null && vm.SelectedRows.Count > 0);

		private enum MoveOrCopy { Move, Copy}
		/// <summary>
		/// Opens the range dialog, telling it whether explicit rows were given and whether this is
		/// a move. On confirmation it builds a two-step plan: load the events, then validate them
		/// and apply the offset.
		/// </summary>
		private void MoveCore(EventsVM vm, IList<EventsItemBaseVM> selectedRows, MoveOrCopy operation)
		{
			AllarenUIManager.ShowDialog(
				new EventSelectRangeVM(operation == MoveOrCopy.Move ? "Przesuwanie zdarzeń" : "Kopiowanie zdarzeń", selectedRows == null, operation == MoveOrCopy.Move),
				null,
				(EventSelectRangeVM x) =>
				{
					try
					{
						IEnumerable<Event> events = null;

						ExecutionPlan ep = new ExecutionPlan("Przetwarzanie");

						// A null result means the dialog was cancelled.
						if(x == null)
							return;
						// A zero move is rejected, but a copy with a zero offset is allowed. The
						// exception lands in the catch below and is shown as an error message.
						if(operation == MoveOrCopy.Move && x.Days == 0 && x.Hours == 0)
							throw new Exception("Nie określono przesunięcia");

						// Pobranie danych zdarzeń.
						ep.Steps.Add("Pobieranie danych zdarzeń", () =>
						{
							// A date-range selection loads events from the repository for the
							// interval and the current user's id. Otherwise the events come from
							// the wrapped models of the rows passed in.
							if(x.SelectDatesRange)
								events = UnitOfWork.Instance.EventRepository.GetByDatesRange(new ELMEVEX.DateTimeInterval(x.StartDate, x.EndDate), ProfileManager.Instance.Profile.AllarenUserID, true, false, false).ToList();
							else
								events = selectedRows.Select(e => e.Model.Model).ToList();
						});

						// Przetwarzanie.
						ep.Steps.Add("Przetwarzanie", (IterateProgressDelegate ipd, System.Threading.CancellationToken ct) =>
						{
							// The list stays null if the first step never assigned it.
							if(events == null)
								throw new Exception("Błąd pobierania danych");

							// Every event is checked before anything is moved, so a single
							// cancelled or completed event aborts the whole batch with nothing
							// changed. Copying skips this check.
							if(operation == MoveOrCopy.Move)
								foreach(var n in events)
								{
									if(n.ERealizationState == ZdarzenieStanRealizacji.Anulowane)
										throw new Exception("Nie można przesunąć zdarzenia " + n.Number + " ponieważ jest anulowane");
									if(n.ERealizationState == ZdarzenieStanRealizacji.Wykonane)
										throw new Exception("Nie można przesunąć zdarzenia " + n.Number + " ponieważ jest wykonane");
								}

							if(operation == MoveOrCopy.Move)
								EventManager.MoveEvents(events, x.Days, x.Hours, ipd);
							else if(operation == MoveOrCopy.Copy)
								EventManager.CopyEvents(events, x.Days, x.Hours, ipd);
							else
								throw new InvalidOperationException();
						});

						// Odświeżenie listy zdarzeń.
						ep.Completed += (sender, args) => UIManager.Post(this, () =>
						{
							// Runs on the UI thread after the plan finishes. The success message
							// appears only when the plan recorded no exception, but the list
							// refreshes in both cases.
							if(ep.Exception == null)
								UIManager.ShowMessage(this, DataStateType.Information, "Operacja zakończona powodzeniem.", null);
							vm.Refresh();
						});
						AllarenUIManager.ShowProgressWindow(this, ep);
					}
					catch(Exception err)
					{
						// Catches failures raised while setting up the plan, such as the
						// zero-offset check.
						UIManager.ShowMessage(this, DataStateType.Error, "Błąd podczas wykonywania operacji.\n" + err.Message, null);
					}
				});
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
		public void SwitchToCalendarView(EventsVM vm) => vm.SetCalendarMode();
		public IUICommandStatus CanSwitchToCalendarView(EventsVM vm)
		{
			// The two view-switch commands are mutually exclusive, since each is enabled only in
			// the other mode.
			return CreateStatus(!vm.IsCalendarView);
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.Process))]
		public void SwitchToPriorityView(EventsVM vm) => vm.SetPriorityMode();
		public IUICommandStatus CanSwitchToPriorityView(EventsVM vm)
		{
			return CreateStatus(vm.IsCalendarView);
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.ArrowUpward))]
		public void MovePrevious(EventsVM vm) => vm.MoveBackward();
		public IUICommandStatus CanMovePrevious(EventsVM vm)
		{
			// Calendar navigation is available only in calendar view.
			return CreateStatus(vm.IsCalendarView);
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.Today))]
		public void SetToday(EventsVM vm) => vm.SetToday();
		public IUICommandStatus CanSetToday(EventsVM vm)
		{
			return CreateStatus(vm.IsCalendarView);
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.ArrowDownward))]
		public void MoveForward(EventsVM vm) => vm.MoveForward();
		public IUICommandStatus CanMoveForward(EventsVM vm)
		{
			return CreateStatus(vm.IsCalendarView);
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.VerticalAlignTop))]
		public void SetHighestPriority(EventsVM vm)
		{
			SetPriorityCore(vm, (e) => {
				// A null priority combined with the top flag moves the item to the top.
				// SetLowestPriority uses the bottom flag instead.
				UnitOfWork.Instance.EventRepository.SetPriority(e.Model.Id, null, true, false);
			});
		}

		public IUICommandStatus CanSetHighestPriority(EventsVM vm) => CreateStatus(CanPriorityActions(vm));

		[UIIcon(typeof(AppIcons), nameof(AppIcons.ArrowUpward))]
		public void SetHigherPriority(EventsVM vm)
		{
			SetPriorityCore(vm, (e) => {
				// A lower number means a higher priority, so priority 3 becomes 2.
				UnitOfWork.Instance.EventRepository.SetPriority(e.Model.Id, e.Model.Priority - 1, false, false);
			});
		}

		public IUICommandStatus CanSetHigherPriority(EventsVM vm) => CreateStatus(CanPriorityActions(vm));

		[UIIcon(typeof(AppIcons), nameof(AppIcons.FilterCenterFocus))]
		public void SetPriority(EventsVM vm)
		{
			if(vm.SelectedRows.Count > 0)
			{
				// The dialog starts at 0. Results below 1 are clamped to 1, so 0 or -2 both become
				// 1.
				AllarenUIManager.ShowDialog(new EventSelectPriorityVM { Priority = 0 }, null, (EventSelectPriorityVM x) => {
					if(x != null)
						SetPriorityCore(vm, (e) => UnitOfWork.Instance.EventRepository.SetPriority(e.Model.Id, x.Priority >= 1 ? x.Priority : 1, false, false));
				});
			}
		}

		public IUICommandStatus CanSetPriority(EventsVM vm) => CreateStatus(CanPriorityActions(vm));

		[UIIcon(typeof(AppIcons), nameof(AppIcons.ArrowDownward))]
		public void SetLowerPriority(EventsVM vm)
		{
			SetPriorityCore(vm, (e) => {
				UnitOfWork.Instance.EventRepository.SetPriority(e.Model.Id, e.Model.Priority + 1, false, false);
			});
		}

		public IUICommandStatus CanSetLowerPriority(EventsVM vm) => CreateStatus(CanPriorityActions(vm));

		[UIIcon(typeof(AppIcons), nameof(AppIcons.VerticalAlignBottom))]
		public void SetLowestPriority(EventsVM vm)
		{
			SetPriorityCore(vm, (e) => {
				UnitOfWork.Instance.EventRepository.SetPriority(e.Model.Id, null, false, true);
			});
		}

		public IUICommandStatus CanSetLowestPriority(EventsVM vm) => CreateStatus(CanPriorityActions(vm));

		[UIBrowsable(false)]
		public bool CanPriorityActions(EventsVM vm)
		{
			// Priority actions require an online session, priority view and a non-empty selection.
			// Beyond that, the user needs either edit-all permission, or ownership of every
			// selected row plus own-events permission.
			if(UnitOfWork.Instance.IsOnline && !vm.IsCalendarView && vm.SelectedRows?.Count > 0)
			{
				if(AllarenPermissionManager.HasPermission(UprawnienieTyp.EdycjaWszystkichZdarzen))
					return true;

				// A row without an owner fails this test, which blocks the action for the whole
				// selection.
				if(vm.SelectedRows.Cast<EventsItemBaseVM>().All(x => x.Model.OwnerEmployeeId.HasValue && x.Model.OwnerEmployeeId == ProfileManager.Instance.Profile.AllarenUserID) && AllarenPermissionManager.HasPermission(UprawnienieTyp.EdycjaWlasnychZdarzen))
					return true;
			}
			return false;
		}

		[UIIcon(typeof(AppIcons), nameof(AppIcons.Play))]
		[UIStyle(BackgroundColor = "Blue")]
		[UIAction(ContextMember = nameof(EventsVM.Items), IsPrimary = false)]
		public void StartWork(EventsVM vm) => ExecuteOnEvent(vm, (c, item) => c.StartWorkInternal(item));
		public IUICommandStatus CanStartWork(EventsVM vm) => CanExecuteOnEvent(vm, (c, item) => c.CanStartWork(item));

		[UIIcon(typeof(AppIcons), nameof(AppIcons.Stop))]
		[UIStyle(BackgroundColor = "Red")]
		[UIAction(ContextMember = nameof(EventsVM.Items), IsPrimary = false)]
		public void StopWork(EventsVM vm) => ExecuteOnEvent(vm, (c, item) => c.StopWorkInternal(item));
		public IUICommandStatus CanStopWork(EventsVM vm) => CanExecuteOnEvent(vm, (c, item) => c.CanStopWork(item));

		[UIIcon(typeof(AppIcons), nameof(AppIcons.ListCheck))]
		[UIStyle(BackgroundColor = "Green")]
		[UIAction(ContextMember = nameof(EventsVM.Items), IsPrimary = true)]
		public void Execute(EventsVM vm) => ExecuteOnEvent(vm, (c, item) => c.ExecuteInternal(item));
		public IUICommandStatus CanExecute(EventsVM vm) => CanExecuteOnEvent(vm, (c, item) => c.CanExecute(item));

		/// <summary>
		/// Because this method is async void, its exceptions are caught here and shown on the UI
		/// thread. A refresh is posted whether or not the action succeeds.
		/// </summary>
		private async void ExecuteOnEvent(EventsVM vm, Func<EventController, EventVM, Task> action) 
		{
			if(!(vm.FocusedItem is EventsItemBaseVM x))
				return;

			try
			{
				await action(new EventController(), new EventVM(x.Model.Model));
			}
			catch(Exception ex)
			{
				UIManager.Post(this, () => UIManager.ShowException(this, ex));
			}
			finally
			{
				try
				{
					UIManager.Post(this, vm.Refresh);
				}
				catch(Exception) { }
			}
		}

		private IUICommandStatus CanExecuteOnEvent(EventsVM vm, Func<EventController, EventVM, IUICommandStatus> action)
		{
			// With no focused event row, the command is hidden rather than just disabled.
			if(!(vm.FocusedItem is EventsItemBaseVM x))
				return UICommandStatus.UnavailableHiddenStatus;

			return action(new EventController(), new EventVM(x.Model.Model));
		}

		internal IUICommandStatus CanEdit(EventsVM vm)
		{
			return CreateStatus(AllarenPermissionManager.CanEditEvents);
		}

		/// <summary>
		/// Walks the selection from last to first, reporting progress as count and position (0, 1,
		/// 2 for three rows) before applying setAction to each row.
		/// </summary>
		private void SetPriorityCore(EventsVM vm, Action<EventsPriorityItemVM> setAction)
		{
			if(vm.SelectedRows.Count > 0)
			{
				ExecutionPlan ep = new ExecutionPlan();
				ep.Steps.Add("Ustawianie priorytetu", (dpd) => {
					int pos = 0;
					for(int i = vm.SelectedRows.Count - 1; i >= 0; i--)
					{
						object item = vm.SelectedRows[i];
						dpd("", vm.SelectedRows.Count, pos++);
						EventsPriorityItemVM x = item as EventsPriorityItemVM;
						setAction(x);
					}
				});
				// The refresh is posted to the UI thread once all rows have been processed.
				ep.Completed += (object s, EventArgs e) => UIManager.Post(this, () => vm.Refresh());

				UIManager.ShowProgress(this, FenraNix.UI.UIBackgroundAction.Create(ep, true));
			}
		}
	}
}
