/*
 * Events page with three tabs (my events, commissioned events and priorities), each backed by its
 * own lazily built events list. The active tab is stored as the name of a group property in
 * GroupTabsActiveTab, and GetActiveTab and SetActiveTab translate it to and from EventsPageTab.
 * GetActiveList and ToString then pick the list for that tab.
 */
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using TalteZa.Data.Settings;
using Allaren.Logic;
using TalteZa.Data;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UIController(typeof(EventsPageController))]
    public class EventsPageVM : VendoPageWithTabsVM<EventsPageTab>
    {
        /// <summary>
        /// The page is offered only when the profile is not in warehouseman mode, the user may
        /// access the events module, and events are enabled in the current settings.
        /// </summary>
        internal static bool PageAvailable => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman && VendoPermissionManager.CanAccessEventsModule && SettingsManager.Current.EnableEvents;

        public override bool Available => PageAvailable;

        public override TalteZaPageType PageType => TalteZaPageType.Events;

        public override EventsPageTab GetActiveTab()
        {
            // Any unknown or unset name, including null before a tab is chosen, falls back to
            // Mine.
            switch (GroupTabsActiveTab)
            {
                case nameof(GroupMyEvents):
                    return EventsPageTab.Mine;
                case nameof(GroupCommisionedEvents):
                    return EventsPageTab.Commisioned;
                case nameof(GroupPriorities):
                    return EventsPageTab.Priorities;
                default:
                    return EventsPageTab.Mine;
            }
        }

        public override void SetActiveTab(EventsPageTab tab)
        {
            // Stores nameof of the group property, the same strings GetActiveTab matches, so the
            // two stay in step if a property is renamed.
            switch (tab)
            {
                case EventsPageTab.Mine:
                    GroupTabsActiveTab = nameof(GroupMyEvents);
                    break;
                case EventsPageTab.Commisioned:
                    GroupTabsActiveTab = nameof(GroupCommisionedEvents);
                    break;
                case EventsPageTab.Priorities:
                    GroupTabsActiveTab = nameof(GroupPriorities);
                    break;
                default:
                    GroupTabsActiveTab = nameof(GroupMyEvents);
                    break;
            }
        }

        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";
        
        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
        public string GroupMyEvents => Names.Mine;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
        public string GroupCommisionedEvents => Names.Commissioned;

        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(2)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
        public string GroupPriorities => Names.Priorities;

        /// <summary>
        /// Each list field is filled through GetOrCreateChild from its factory, and each title
        /// joins the events label with the tab's label.
        /// </summary>
        private ListVM _myEvents;

        [UILayout]
        [UIGroup(nameof(GroupMyEvents))]
        public ListVM MyEvents => GetOrCreateChild(ref _myEvents, () => new EventsVM(null,null, true) { Title = Names.Events + " - " + GroupMyEvents});

        private ListVM _commisionedEvents;

        /// <summary>
        /// Commissioned events use the calendar view with the commissioned flag set.
        /// </summary>
        [UILayout]
        [UIGroup(nameof(GroupCommisionedEvents))]
        public ListVM CommisionedEvents => GetOrCreateChild(ref _commisionedEvents, () => new EventsVM(null, null, isCalendarView: true, isCommisioned: true) { Title = Names.Events + " - " + GroupCommisionedEvents});

        private ListVM _prioritiesEvents;

        /// <summary>
        /// Priorities use the same view model with the calendar view turned off.
        /// </summary>
        [UILayout]
        [UIGroup(nameof(GroupPriorities))]
        public ListVM PrioritiesEvents => GetOrCreateChild(ref _prioritiesEvents, () => new EventsVM(null, null, isCalendarView: false) { Title = Names.Events + " - " + GroupPriorities});

        public override ListVM GetActiveList()
        {
            switch (GetActiveTab())
            {
                case EventsPageTab.Mine:
                    return MyEvents;
                case EventsPageTab.Commisioned:
                    return CommisionedEvents;
                case EventsPageTab.Priorities:
                    return PrioritiesEvents;
                default:
                    return MyEvents;
            }
        }

        public override string ToString()
        {
            // Mine and Commisioned take their title from the active list, falling back to the
            // events label if that list is not an EventsVM or returns null. Priorities always
            // shows the events label.
            if (GetActiveTab() == EventsPageTab.Mine || GetActiveTab() == EventsPageTab.Commisioned)
            {
                return (GetActiveList() as EventsVM)?.ToString() ?? Names.Events;
            }
            else
            {
                return Names.Events;
            }
        }
    }
}
