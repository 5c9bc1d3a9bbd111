/*
 * Handles events page commands, forwarding most of them to one shared events list controller
 * applied to whichever events list is active. Each command has a Can method that returns its
 * status. Calendar navigation needs the active list in calendar view, while priority actions need
 * it outside calendar view and also need the list controller's own check. The page controller
 * itself fetches and shows the summary dialog and opens the filter view for the active list.
 */
using System;
using ELMEVEX.App;
using ELMEVEX.App.Mobile;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;

namespace TalteZa.Modules.CRM.Events.Controllers
{
    /// <summary>
    /// The navigation menu mixes calendar and priority commands. Their Can methods enable only the
    /// group that fits the current view.
    /// </summary>
    [UINavigationMenu("MovePrevious", "SetToday", "MoveForward", "SetHighestPriority", "SetHigherPriority", "SetPriority", "SetLowerPriority", "SetLowestPriority")]
    [UIHotMenu("Add", "AddWithProcedure")]
    [UIDisplay(typeof(Resources.Names))]
    public class EventsPageController : TalteZa.UI.Controllers.ListAllEntityController<Entities.Event>
    {
        #region Props

        /// <summary>
        /// Created on first use and reused afterwards, so every forwarded command shares one list
        /// controller instance.
        /// </summary>
        EventsController _eventsController;
        public EventsController EventsController => _eventsController ?? (_eventsController = new EventsController());

        #endregion Props

        #region Helpers

        /// <summary>
        /// Picks the delegate from the list controller, then invokes it on the active list. The
        /// cast gives null when the active list is not an events list, and the delegate receives
        /// that null.
        /// </summary>
        void Execute(ViewModels.EventsPageVM vm, Func<EventsController, Action<ViewModels.EventsVM>> action)
        {
            Guard.ArgumentNotNull(vm, nameof(vm));
            Guard.ArgumentNotNull(action, nameof(action));

            action(EventsController)(vm.GetActiveList() as ViewModels.EventsVM);
        }

        /// <summary>
        /// Same as the void helper, but returns whatever the selected delegate returns.
        /// </summary>
        T Execute<T>(ViewModels.EventsPageVM vm, Func<EventsController, Func<ViewModels.EventsVM, T>> action)
        {
            Guard.ArgumentNotNull(vm, nameof(vm));
            Guard.ArgumentNotNull(action, nameof(action));

            return action(EventsController)(vm.GetActiveList() as ViewModels.EventsVM);
        }

        /// <summary>
        /// Status queries reuse the generic helper with IUICommandStatus as the result type.
        /// </summary>
        IUICommandStatus CanExecute(ViewModels.EventsPageVM vm, Func<EventsController, Func<ViewModels.EventsVM, IUICommandStatus>> action) => Execute<IUICommandStatus>(vm, action);

        #endregion Helpers

        #region Add

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), "Add")]
        [UIStyle(BackgroundColor = "Red")]
        public void Add(ViewModels.EventsPageVM vm) => Execute(vm, x => x.Add);
        /// <summary>
        /// Adding is enabled by the list controller's edit check; no separate add check is used.
        /// </summary>
        public IUICommandStatus CanAdd(ViewModels.EventsPageVM vm) => CanExecute(vm, x => x.CanEdit);

        #endregion Add

        #region AddWithProcedure

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), "Add")]
        [UIStyle(BackgroundColor = "Blue")]
        public void AddWithProcedure(ViewModels.EventsPageVM vm) => Execute(vm, x => x.AddWithProcedure);
        public IUICommandStatus CanAddWithProcedure(ViewModels.EventsPageVM vm) => CanExecute(vm, x => x.CanAddWithProcedure);

        #endregion AddWithProcedure

        #region Copy

        public void Copy(ViewModels.EventsPageVM vm) => Execute(vm, x => x.Copy);
        public IUICommandStatus CanCopy(ViewModels.EventsPageVM vm) => CanExecute(vm, x => x.CanCopy);

        #endregion Copy

        #region Move

        public void Move(ViewModels.EventsPageVM vm) => Execute(vm, x => x.Move);
        public IUICommandStatus CanMove(ViewModels.EventsPageVM vm) => CanExecute(vm, x => x.CanMove);

        #endregion Move

        #region MoveSelected

        public void MoveSelected(ViewModels.EventsPageVM vm) => Execute(vm, x => x.MoveSelected);
        public IUICommandStatus CanMoveSelected(ViewModels.EventsPageVM vm) => CanExecute(vm, x => x.CanMoveSelected);

        #endregion MoveSelected

        #region CopySelected

        public void CopySelected(ViewModels.EventsPageVM vm) => Execute(vm, x => x.CopySelected);
        public IUICommandStatus CanCopySelected(ViewModels.EventsPageVM vm) => CanExecute(vm, x => x.CanCopySelected);

        #endregion CopySelected

        #region ShowSummary

        /// <summary>
        /// Does nothing when the active list is not an events list. Otherwise the summary is
        /// fetched under a loading indicator and its result is shown in a dialog.
        /// </summary>
        public void ShowSummary(ViewModels.EventsPageVM vm)
        {
            var activeTab = vm.GetActiveList() as ViewModels.EventsVM;
            if (activeTab != null)
            {
                // The event repository is cast to the summary interface. The request uses the
                // list's client and order providers when set, its current interval, its search
                // text and its filter; the first argument is null.
                VendoUIManager.ShowActionLoading(vm, () => ((TalteZa.Data.Repositories.IEventSummaryRepository)TalteZa.Data.UnitOfWork.Instance.EventRepository).GetSummary(null, activeTab.ClientIdProvider?.Invoke(), activeTab.OrderIdProvider?.Invoke(), activeTab.CurrentInterval, activeTab.SearchFilter, activeTab.Filter.Filter as Models.CRM.EventListFilter),
                    x => VendoUIManager.ShowDialog(new ViewModels.EventSummaryVM(x)));
            }
        }
        /// <summary>
        /// Enabled only while online and when the profile's API version is at least the version
        /// named here.
        /// </summary>
        public IUICommandStatus CanShowSummary(ViewModels.EventsPageVM vm) => CreateStatus(AppContext.IsOnline && Allaren.Logic.ProfileManager.Instance.Api.ApiVersion >= Allaren.Data.Integration.VendoApiVersion.Version20190418);

        #endregion ShowSummary

        #region MovePrevious

        [UIIcon(typeof(AppIcons), "ArrowUpward")]
        public void MovePrevious(ViewModels.EventsPageVM vm) => Execute(vm, x => x.MovePrevious);
        /// <summary>
        /// Calendar navigation shares one condition, the active events list being in calendar view.
        /// </summary>
        public IUICommandStatus CanMovePrevious(ViewModels.EventsPageVM vm) => CreateStatus(CanCalendarActions(vm));

        #endregion MovePrevious

        #region SetToday

        [UIIcon(typeof(AppIcons), "Today")]
        public void SetToday(ViewModels.EventsPageVM vm) => Execute(vm, x => x.SetToday);
        public IUICommandStatus CanSetToday(ViewModels.EventsPageVM vm) => CreateStatus(CanCalendarActions(vm));

        #endregion SetToday

        #region MoveForward

        [UIIcon(typeof(AppIcons), "ArrowDownward")]
        public void MoveForward(ViewModels.EventsPageVM vm) => Execute(vm, x => x.MoveForward);
        public IUICommandStatus CanMoveForward(ViewModels.EventsPageVM vm) => CreateStatus(CanCalendarActions(vm));

        #endregion MoveForward

        #region CanCalendarActions

        [UIBrowsable(false)]
        public bool CanCalendarActions(ViewModels.EventsPageVM vm)
        {
            // Comparing with true makes a null result, from a missing or non-events list, count as
            // not in calendar view.
            return (vm.GetActiveList() as ViewModels.EventsVM)?.IsCalendarView == true;
        }

        #endregion CanCalendarActions

        #region SetHighestPriority

        [UIIcon(typeof(AppIcons), "VerticalAlignTop")]
        public void SetHighestPriority(ViewModels.EventsPageVM vm) => Execute(vm, x => x.SetHighestPriority);
        public IUICommandStatus CanSetHighestPriority(ViewModels.EventsPageVM vm) => CreateStatus(CanPriorityActions(vm));

        #endregion SetHighestPriority

        #region SetHigherPriority

        [UIIcon(typeof(AppIcons), "ArrowUpward")]
        public void SetHigherPriority(ViewModels.EventsPageVM vm) => Execute(vm, x => x.SetHigherPriority);
        public IUICommandStatus CanSetHigherPriority(ViewModels.EventsPageVM vm) => CreateStatus(CanPriorityActions(vm));

        #endregion SetHigherPriority

        #region SetPriority

        [UIIcon(typeof(AppIcons), "FilterCenterFocus")]
        public void SetPriority(ViewModels.EventsPageVM vm) => Execute(vm, x => x.SetPriority);
        public IUICommandStatus CanSetPriority(ViewModels.EventsPageVM vm) => CreateStatus(CanPriorityActions(vm));

        #endregion SetPriority

        #region SetLowerPriority

        [UIIcon(typeof(AppIcons), "ArrowDownward")]
        public void SetLowerPriority(ViewModels.EventsPageVM vm) => Execute(vm, x => x.SetLowerPriority);
        public IUICommandStatus CanSetLowerPriority(ViewModels.EventsPageVM vm) => CreateStatus(CanPriorityActions(vm));

        #endregion SetLowerPriority

        #region SetLowestPriority

        [UIIcon(typeof(AppIcons), "VerticalAlignBottom")]
        public void SetLowestPriority(ViewModels.EventsPageVM vm) => Execute(vm, x => x.SetLowestPriority);
        public IUICommandStatus CanSetLowestPriority(ViewModels.EventsPageVM vm) => CreateStatus(CanPriorityActions(vm));

        #endregion SetLowestPriority

        #region CanPriorityActions

        [UIBrowsable(false)]
        public bool CanPriorityActions(ViewModels.EventsPageVM vm)
        {
            var activeTab = vm.GetActiveList() as ViewModels.EventsVM;
            // A null active list gives null, which is not equal to false, so priority actions are
            // off both in calendar view and when there is no events list. The list controller is
            // asked only after that check passes.
            return activeTab?.IsCalendarView == false && Execute<bool>(vm, x => x.CanPriorityActions);
        }

        #endregion CanPriorityActions

        #region Filter

        [UIAction(ImageMethod = nameof(GetImage))]
        public override void Filter(Allaren.UI.ViewModels.VendoPageVM vm)
        {
            ViewModels.EventsVM activeList = vm.GetActiveList() as ViewModels.EventsVM;

            // Filtering is silently skipped when the active list is not an events list.
            if (activeList == null)
                return;

            // After the filter view returns, the current interval is recomputed, then the list is
            // reloaded, then the filter is saved, in that order.
            UIManager.ShowView(activeList.Filter, x => { activeList.SetCurrentInterval(); activeList.Refresh(); activeList.Filter.Save(); });
        }
        public IconWithColor GetImage(ViewModels.EventsPageVM vm)
        {
            var eventList = vm.GetActiveList() as ViewModels.EventsVM;

            // Throws when the active list is not an events list.
            if (eventList == null)
                throw new Exception();

            // The icon turns red while the filter reports itself active. A null filter makes the
            // comparison false, so the default color is used.
            if (eventList.Filter?.Filter.IsActive == true)
                return AppIcons.Filter.Color(AppColors.Red);

            return AppIcons.Filter.Color(StyleColor.Default);
        }
        #endregion Filter
    }
}
