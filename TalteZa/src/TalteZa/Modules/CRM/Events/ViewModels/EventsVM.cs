/*
 * Main events list view model, for calendar, priority, client and order views. Client and order
 * providers, the calendar/priority mode and the commissioned flag are set through the constructor
 * or SetInitializationParameters; Initialize then picks an item source and row type and builds the
 * filter. CurrentInterval holds the displayed period. It is kept in step with the filter's
 * interval, and each change to it reloads the list. The nested EventsFilterVM stores its settings
 * under a name chosen per context, so each context remembers its own filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Data.Settings;
using TalteZa.UI.Lookups;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
	using Entities;
	using TalteZa.Data;
	using Vendo.API.DTO.CRM;
	using Vendo.API.DTO;
	using Models.CRM;
	using System.Composition;
	using Resources;
	using Allaren.Collections.ObjectModel;
	using TalteZa.UI.Attributes;
	using UI.ViewModels;
	using Modules.CRM.Events.Controllers;

	[UIController(typeof(EventsController))]
    public class EventsVM : ListVM
    {
		private DateTimeInterval? _currentInterval;
        /// <summary>
        /// Refresh runs only when SetValue reports that the interval actually changed. Setting the
        /// same interval again does not reload.
        /// </summary>
        internal DateTimeInterval? CurrentInterval 
		{ 
			get { return _currentInterval; }
			set 
			{ 
				if(SetValue(nameof(CurrentInterval), ref _currentInterval, value))
				{
					Refresh(); 
				}
			} 
		}

        /// <summary>
        /// Providers rather than fixed ids, so the client and order list loaders read the current
        /// values each time they run.
        /// </summary>
        internal Func<int?> ClientIdProvider { get; private set; }
		internal Func<int?> OrderIdProvider { get; private set; }
		internal bool IsCalendarView { get; private set; }
		public bool IsCommissioned { get; private set; }

		/// <summary>The view model the list is shown in (the Allaren half's pages give it).</summary>
		public object Context { get; private set; }

        /// <summary>
        /// The same setup as SetInitializationParameters, done at construction time.
        /// </summary>
        public EventsVM(Func<int?> clientIdProvider = null, Func<int?> orderIdProvider = null, bool isCalendarView = true, bool isCommisioned = false) : base(true)
		{
			ClientIdProvider = clientIdProvider;
			OrderIdProvider = orderIdProvider;
			IsCalendarView = isCalendarView;
			IsCommissioned = isCommisioned;
			Initialize();
		}

		/// <summary>For VendoAsyncClassFactory: the list is set up by <see cref="SetInitializationParameters"/>.</summary>
		private EventsVM() : base(true)
		{
		}

		/// <summary>
		/// Stores the parameters, then runs the same Initialize as the public constructor. The work
		/// is synchronous, so a completed task is returned.
		/// </summary>
		public System.Threading.Tasks.Task SetInitializationParameters(object context, Func<int?> clientIdProvider, Func<int?> orderIdProvider, bool isCalendarView, bool isCommisioned)
		{
			Context = context;
			ClientIdProvider = clientIdProvider;
			OrderIdProvider = orderIdProvider;
			IsCalendarView = isCalendarView;
			IsCommissioned = isCommisioned;
			Initialize();
			return System.Threading.Tasks.Task.CompletedTask;
		}

		/// <summary>The Allaren events page's form: the list of the events of the given kind (the first of eventKinds).</summary>
		public System.Threading.Tasks.Task SetInitializationParameters(object context, Func<int?> clientIdProvider, Func<int?> orderIdProvider, bool isCalendarView, bool isCommisioned, int[] eventKinds)
		{
			// EventKind is set before delegating, because Initialize reads it when it chooses the
			// filter. A null array gives null. An empty array gives 0 (FirstOrDefault on int).
			EventKind = eventKinds?.FirstOrDefault();
			return SetInitializationParameters(context, clientIdProvider, orderIdProvider, isCalendarView, isCommisioned);
		}

		/// <summary>The events of this kind only (an event kind's own window), or all.</summary>
		internal int? EventKind { get; private set; }

		/// <summary>The caption of a page that shows the list: the page's own caption before the list's period.</summary>
		public string ToString(string caption) => string.IsNullOrEmpty(caption) ? ToString() : caption + " " + ToString();

		private void Initialize()
		{
			var clientId = ClientIdProvider?.Invoke();
			// The order id is read here but its value is not kept.
			OrderIdProvider?.Invoke();
            if (clientId == null)
			{
				// Only lists not tied to a client start at today. When no EventsFilterVM is set
				// yet, SetToday falls back to a one-day interval starting today.
				SetToday();
			}
			// Opens the focused event's card and reloads when the card returns a non-null event.
			EnterAction = () => CardManager.ShowCard(FocusedItemKey, (Event x) => x.WhenNotNull(Refresh));
			ReinitializeItems();
		}

		/// <summary>
		/// Both mode switches rebuild the item source, because the row type and loader depend on
		/// IsCalendarView.
		/// </summary>
		public void SetCalendarMode()
		{
			IsCalendarView = true;
			ReinitializeItems();
		}

		public void SetPriorityMode()
		{
			IsCalendarView = false;
			ReinitializeItems();
		}

        public override string ToString()
        {
            // The title follows the filter's period type: an open start gives "- " and the end
            // date; a custom range or week gives a short day-month range; a year gives "yyyy"; a
            // month gives "MM-yyyy"; anything else gives the start as "dd-MM". A missing
            // CurrentInterval formats default(DateTime).
            if (IsCalendarView)
            {
				var interval = (Filter as EventsFilterVM)?.FilterIntervalVM?.Period;
				if (interval != null && (Filter as EventsFilterVM)?.Model?.IsInfinityStart == true)
					return "- " + (CurrentInterval?.End ?? default(DateTime)).ToString("dd-MM-yyyy");
				else if (interval != null && interval.Value.IsCustomRange)
					return ToShortIntervalString(CurrentInterval.GetValueOrDefault());
				else if (interval != null && interval.Value.RangeType == DateTimePart.Year)
					return (CurrentInterval?.Start ?? default(DateTime)).ToString("yyyy", System.Globalization.CultureInfo.CurrentCulture);
				else if (interval != null && interval.Value.RangeType == DateTimePart.Month)
					return (CurrentInterval?.Start ?? default(DateTime)).ToString("MM-yyyy", System.Globalization.CultureInfo.CurrentCulture);
				else if (interval != null && interval.Value.RangeType == DateTimePart.Week)
					return CurrentInterval == null ? "" : ToShortIntervalString(CurrentInterval.Value);

				return (CurrentInterval?.Start ?? default(DateTime)).ToString("dd-MM", System.Globalization.CultureInfo.CurrentCulture);
            }
            return Names.Events;
        }

        private string ToShortIntervalString(DateTimeInterval interval)
        {
			// The 3rd to the 9th of month 05 gives "03-09 05". The 28th of 01 to the 3rd of 02
			// gives "28-01 - 03-02". Only the month numbers are compared.
			if (interval.Start.Month == interval.End.Month)
				return interval.Start.ToString("dd") + "-" + interval.End.ToString("dd") + " " + interval.Start.ToString("MM");
			else
				return interval.Start.ToString("dd") + "-" + interval.Start.ToString("MM") + " - " + interval.End.ToString("dd") + "-" + interval.End.ToString("MM");
        }

        private void ReinitializeItems() => ReinitializeItemsCore();

        private void ReinitializeItemsCore()
        {
            // The old source is dropped before a new one is chosen, so the list never keeps rows
            // from the previous mode.
            Items = null;

			var clientId = ClientIdProvider?.Invoke();
			var orderId = OrderIdProvider?.Invoke();

            // Client lists ignore the calendar interval and always load the full range.
            if (clientId.HasValue)	//lista zdarzeń dla jednego klienta
            {
                Items = new ReportSource<EventListItemModel, EventsClientItemVM>(
                    x => UnitOfWork.Instance.EventRepository.GetEventList(null, ClientIdProvider?.Invoke(), OrderIdProvider?.Invoke(), DateTimeInterval.Full, x, ((EventsFilterVM)Filter)?.Model),
                    x => new EventsClientItemVM(this, x));
            }
            else if (orderId.HasValue)	//lista zdarzeń dla jednego zamówienia
            {
                // The order branch captures the order id as read at rebuild time and passes no
                // interval.
                Items = new ReportSource<EventListItemModel, EventsClientItemVM>(
                    x => UnitOfWork.Instance.EventRepository.GetEventList(null, null, orderId.Value, null, x, (Filter as EventsFilterVM)?.Model),
                    x => new EventsClientItemVM(this, x));
            }
            else if(IsCalendarView)	//lista zdarzeń do kalendarza
            {
				// CurrentInterval is read inside the loader, so moving the interval and refreshing
				// loads the new period without rebuilding the source.
				Func<string, IList<EventListItemModel>> eventListCreator = (x) => UnitOfWork.Instance.EventRepository.GetEventList(null, ClientIdProvider?.Invoke(), OrderIdProvider?.Invoke(), CurrentInterval, x, (Filter as EventsFilterVM)?.Model);

				// Commissioned lists show the employee/date header. The user's own calendar uses
				// the row type that hides it.
				if (IsCommissioned)
				{
					Items = new ReportSource<EventListItemModel, EventsItemVM>(eventListCreator,
						x => new EventsItemVM(this, x));
				}
				else
				{
					Items = new ReportSource<EventListItemModel, EventsItemWithHiddenEmployeeVM>(eventListCreator,
						x => new EventsItemWithHiddenEmployeeVM(this, x));
				}
            }
            else //lista z priorytetami
            {
				// The counter is reset at each loader call, so offline rows are numbered 1, 2, 3
				// in list order on every reload. Online, null is passed and the repository's
				// priority stays.
				int lp = 1;
                Items = new ReportSource<EventListItemModel, EventsPriorityItemVM>(
					(x) => 
					{ 
						lp = 1; 
						return UnitOfWork.Instance.EventRepository.GetEventList(null, ClientIdProvider?.Invoke(), OrderIdProvider?.Invoke(), null, x, (Filter as EventsFilterVM)?.Model); 
					}, 
                    x => new EventsPriorityItemVM(this, x, UnitOfWork.Instance.IsOnline ? null : (int?)lp++));
            }

            // The filter is created only on the first build. Later rebuilds after a mode switch
            // reuse it, with the name and defaults picked for the mode at that time.
            if (Filter == null)
            {
				var eventsFilter = EventsFilterVM.CreateEventsFilterVMForList(this, clientId, orderId);
				Filter = eventsFilter;

				// A filter that has only an interval kind, no date part and an incomplete
				// start/end gets the kind turned into a date part and offset. The interval then
				// shows a concrete period.
				if (eventsFilter.Model.IntervalKind != null && eventsFilter.Model.DateTimePart == null && (eventsFilter.Model.Start == null || eventsFilter.Model.End == null))
				{
					var range = FilterDateTimeRange.FilterKindToRange(eventsFilter.Model.IntervalKind.Value);
					if (range.HasValue)
					{
						eventsFilter.Model.DateTimePart = range.Value.Item1;
						eventsFilter.Model.DateTimeOffset = range.Value.Item2;
					}
				}
			}

			// Pushed into the filter model on every rebuild, because the filter's visibility rules
			// read IsCalendarView and the repository reads Kind and Commissioned.
			if (Filter is EventsFilterVM filterVM)
			{
				if (EventKind != null)
					filterVM.Model.Kind = EventKind;
				filterVM.Model.IsCalendarView = IsCalendarView;
				filterVM.Model.Commissioned = IsCommissioned;
			}

			// Syncs CurrentInterval with the filter. Its setter reloads the list when the period
			// differs.
			SetCurrentInterval();
		}

		public void SetToday()
		{
			if (Filter is EventsFilterVM filterVM)
			{
				filterVM.FilterIntervalVM.SetToday();
				Filter.Save();
				// The filter is saved before the interval is read from it, and property-changed is
				// raised so the bound filter view updates.
				CurrentInterval = filterVM.FilterIntervalVM.Period.GetInterval();
				CallPropertyChanged(nameof(Filter));
			}
			else
			{
				// Without an EventsFilterVM the interval falls back to one day starting today.
				CurrentInterval = new DateTimeRange(DateTimePart.Day, 0, 1).GetInterval();
			}
			Refresh();
		}

		public void MoveBackward() => MooveBackwardForward(false);

		public void MoveForward() => MooveBackwardForward(true);

		internal void SetCurrentInterval()
		{
			// Does nothing when no EventsFilterVM is set, leaving CurrentInterval unchanged.
			var filterIntervalVM = (Filter as EventsFilterVM)?.FilterIntervalVM;
			if (filterIntervalVM != null)
				CurrentInterval = filterIntervalVM.Period.GetInterval();
		}

		internal void MooveBackwardForward(bool forward)
		{
			var direction = forward ? 1 : -1;
			if (Filter is EventsFilterVM filtervm)
			{
				// With a filter, stepping is done by the filter's interval model, and the new
				// period is read back and saved.
				if (forward)
					filtervm.FilterIntervalVM.MoveForward();
				else
					filtervm.FilterIntervalVM.MoveBackward();

				CurrentInterval = filtervm.FilterIntervalVM.Period.GetInterval();
				filtervm.Save();
				CallPropertyChanged(nameof(Filter));
			}
			else if (CurrentInterval.HasValue)
			{
				// Without a filter, the interval moves by its own length in days, as given by
				// IntersectDaysCount. For example, a 7-day interval moves 7 days back or forward.
				int i = (new DateTimeInterval(CurrentInterval.Value.Start, CurrentInterval.Value.End)).IntersectDaysCount * direction;
				CurrentInterval = new DateTimeInterval(CurrentInterval.Value.Start.AddDays(i), CurrentInterval.Value.End.AddDays(i));
			}

			CallPropertyChanged(nameof(CurrentInterval));
			Refresh();
		}

		/// <summary>
		/// Klasa służąca do wyświetlenia i filtrowania zdarzeń w kalendarzu.
		/// </summary>
		internal class EventsFilterVM : FilterVM<EventListFilter>, IFilterWithDateTimeRange
		{
			/// <summary>
			/// Default interval kind and grouping, given by the named-filter constructor and used
			/// by CreateModel to seed a new filter model.
			/// </summary>
			private readonly TalteZa.UI.Enums.FilterIntervals _defaultInterval;
			private FilterIntervalVM _filterIntervalVM;
			private readonly EventsGroupByColumn? _defaultGroupByColumn;
			/// <summary>
			/// Lookup of the event kinds enabled in the settings. Display names come from the
			/// dictionary, or the id as text when there is no entry, and are sorted by display
			/// name.
			/// </summary>
			private class EventKindsLookup : IItemLookup
			{
				public System.Collections.ObjectModel.ReadOnlyCollection<DisplayVM> Items { get; }

				public EventKindsLookup()
				{
					Items = SettingsManager.Current.SupportedEvents
						.Select(x => new DisplayVM(x, DbDictionaries.GetEventKind(x)?.Name ?? x.ToString()))
						.OrderBy(x => x.Display)
						.ToList()
						.AsReadOnly();
				}

				public IList<object> Lookup(IList<object> keys)
				{
					// Returns the items whose key is among the given keys. Unknown keys are
					// skipped.
					return Items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
				}
			}

			[UIBrowsable(false)]
			public IList<EventsGroupByColumn> ExcludedGroupByColumns { get; set; }

			[UIBrowsable(false)]
			public bool Commissioned { get => Model.Commissioned; set => SetValue(() => Model.Commissioned, x => Model.Commissioned = x, value); }
			
			[UILayout(0)]
			[UIVendoDictionary(DbDictionaryType.Employee, true, SupportsDbDictionarySearchFilter.FromDbType)]
			public int? EmployeeId { get => Model.EmployeeId; set => SetValue(() => Model.EmployeeId, x => Model.EmployeeId = x, value); }
			/// <summary>
			/// The employee filter is offered only while online.
			/// </summary>
			public bool EmployeeIdCanRead => AppContext.IsOnline;



			[UILayout(1)]
			[UILookup(nameof(SupportedEventKinds), DataSourceSelectedItemMember = nameof(FocusedItem), DisplayMember = "Display", ValueMember = "Key", ItemLookupType = typeof(EventKindsLookup))]
			public int? Kind { get => Model.Kind; set => SetValue(() => Model.Kind, v => Model.Kind = v, value); }

			[UIBrowsable(false)]
			public DictionaryVM SupportedEventKinds => new DictionaryVM(new EventKindsLookup().Items, true);

			[UILayout(2)]
			public bool InRealization { get => Model.InRealization; set => SetValue(() => Model.InRealization, x => Model.InRealization = x, value); }
			/// <summary>
			/// The three state toggles appear only online and in the calendar view. In the priority
			/// view they stay at their stored values.
			/// </summary>
			public bool InRealizationCanRead => AppContext.IsOnline && Model.IsCalendarView;

			[UILayout(3)]
			public bool Executed { get => Model.Executed; set => SetValue(() => Model.Executed, x => Model.Executed = x, value); }
			public bool ExecutedCanRead => AppContext.IsOnline && Model.IsCalendarView;

			[UILayout(4)]
			public bool Canceled { get => Model.Canceled; set => SetValue(() => Model.Canceled, x => Model.Canceled = x, value); }
			public bool CanceledCanRead => AppContext.IsOnline && Model.IsCalendarView;




			/// <summary>
			/// Maps the range to and from the model's separate fields. A null Start or End reads as
			/// default(DateTime).
			/// </summary>
			[UIBrowsable(false)]
			public FilterDateTimeRange DateTimeRange { get => new FilterDateTimeRange() { DateTimePart = this.Model.DateTimePart, Offset = this.Model.DateTimeOffset, Start = this.Model.Start.GetValueOrDefault(), End = this.Model.End.GetValueOrDefault(), IsInfinityStart = this.Model.IsInfinityStart }; set { this.Model.Start = value.Start; this.Model.End = value.End; this.Model.DateTimePart = value.DateTimePart; this.Model.DateTimeOffset = value.Offset; this.Model.IsInfinityStart = value.IsInfinityStart; } }

			[UILayout(5)]
			public FilterIntervalVM FilterIntervalVM => _filterIntervalVM ?? (_filterIntervalVM = new FilterIntervalVM(this));
			public virtual bool FilterIntervalVMCanRead { get => Model.IsCalendarView; }







			[UILayout(6)]
			[UILookup(nameof(GroupByColumns), DataSourceSelectedItemMember = nameof(FocusedItem), ValueMember = "Key", DisplayMember = "Display", ItemLookupType = typeof(EnumLookup<EventsGroupByColumn>))]
			public EventsGroupByColumn? GroupByColumn { get => Model.GroupByColumn; set => SetValue(() => Model.GroupByColumn, x => Model.GroupByColumn = x, value); }
			public virtual bool GroupByColumnCanRead => Model.IsCalendarView;
			/// <summary>
			/// Any columns in ExcludedGroupByColumns are left out of the grouping choices.
			/// </summary>
			public EnumDictionaryVM GroupByColumns => new EnumDictionaryVM(typeof(EventsGroupByColumn), true, excludeItems: ExcludedGroupByColumns?.Cast<object>());



			/// <summary>
			/// Used as "EventFilter" with the interval and grouping defaults left at their field
			/// defaults.
			/// </summary>
			public EventsFilterVM() : base("EventFilter")
			{
			}

			protected EventsFilterVM(string name, TalteZa.UI.Enums.FilterIntervals defaultInterval = TalteZa.UI.Enums.FilterIntervals.CurrentYear, EventsGroupByColumn? defaultGroupByColumn = null) : base(name)
			{
				this._defaultInterval = defaultInterval;
				this._defaultGroupByColumn = defaultGroupByColumn;
			}

			protected override void ClearCore()
			{
				// Clearing shows only events in realization, for any employee and kind, with no
				// interval kind.
				Model.EmployeeId = null;
				Model.Kind = null;
				Model.InRealization = true;
				Model.Executed = false;
				Model.Canceled = false;
				FilterIntervalVM.IntervalKind = null;
			}

			/// <summary>
			/// A new model starts with the default interval kind and grouping given to the
			/// constructor.
			/// </summary>
			protected override EventListFilter CreateModel() => new EventListFilter() { IntervalKind = _defaultInterval, GroupByColumn = _defaultGroupByColumn };

			/// <summary>
			/// Metoda służąca do ustawiania domyślnego filtra ze względu na rodzaj zdarzeń do załadowania.
			/// </summary>
			/// <param name="vm">Obecny ViewModel</param>
			/// <param name="clientId">Id klienta</param>
			/// <param name="orderId">Id zamówienia</param>
			/// <returns>Domyślny filtr</returns>
			public static EventsFilterVM CreateEventsFilterVMForList(EventsVM vm, int? clientId, int? orderId)
			{
				// The checks run in order: client, order, event kind, calendar (own or
				// commissioned), and priorities. Each context gets its own stored filter name, for
				// example kind 5 gives "EventFilter_Kind5".
				if (clientId != null)
				{
					return new EventsFilterVM("EventFilter_ClientsContext", TalteZa.UI.Enums.FilterIntervals.CurrentYear);
				}
				else if (orderId != null)
				{
					// Order lists start with every state and commissioned events included, for any
					// employee.
					return new EventsFilterVM("EventFilter_OrderContext", TalteZa.UI.Enums.FilterIntervals.CurrentYear)
					{
						EmployeeId = null,
						Canceled = true,
						Commissioned = true,
						Executed = true,
						InRealization = true
					};
				}
				else if (vm.EventKind != null)
				{
					// Kind and own-calendar lists group by date and remove owner grouping. They
					// start on the current week.
					return new EventsFilterVM("EventFilter_Kind" + vm.EventKind, TalteZa.UI.Enums.FilterIntervals.CurrentWeek, EventsGroupByColumn.StartDate) { ExcludedGroupByColumns = new EventsGroupByColumn[] { EventsGroupByColumn.OwnerName } };
				}
				else if (vm.IsCalendarView)
				{
					if (!vm.IsCommissioned)
					{
						return new EventsFilterVM("MyEventFilter", TalteZa.UI.Enums.FilterIntervals.CurrentWeek, EventsGroupByColumn.StartDate) { ExcludedGroupByColumns = new EventsGroupByColumn[] { EventsGroupByColumn.OwnerName } };
					}
					// Commissioned calendars group by owner over the current month.
					return new EventsFilterVM("CommisionedEventFilter", TalteZa.UI.Enums.FilterIntervals.CurrentMonth, EventsGroupByColumn.OwnerName);
				}
				else
				{
					return new EventsFilterVM("PrioritiesEventFilter", TalteZa.UI.Enums.FilterIntervals.CurrentYear);
				}
			}
		}
    }
}
