/*
 * Shows CRM events in a scheduler with one resource row per employee. A data source loads event
 * list rows from the event repository and maps each one to an EventSchedulerItemModel.
 * GetFakeDates may widen an item's display Start and End, while RealStart and RealEnd keep the
 * stored times. Drag edits go through UpdateAction, which sends the new times to the API; a
 * background check then refreshes the view only if the stored event differs. The employee list is
 * cached in _resources, and after InitializeAsync has created a filter it is cleared on every
 * refresh.
 */
using ELMEVEX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.Client.API;
using Allaren.Collections.ObjectModel;
using Vendo.Core;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController(typeof(Controllers.EventsSchedulerController))]
    public class EventsSchedulerVM : SchedulerVM<EventSchedulerItemModel>, IInitializeAsync, IEventsListSchedulerVM
    {
        private IList<SchedulerResource> _resources;

        public object Context { get; private set; }

        public bool IsCommissioned => false;

        public int? EventKind => null;

        public DateTimeInterval? CurrentInterval => new DateTimeInterval(Interval.Start, Interval.End);

        public EventListFilter FilterModel => Filter.Filter as EventListFilter;

        public DataFilter EventKindsRecordFilters => PredefinedFilters.Events.SchedulerSelect;

        public override IList<SchedulerResource> Resources
        {
            get
            {
                if (_resources != null)
                    return _resources;

                // Employees chosen in the filter take priority; with no ids, or no filter, every
                // employee is listed. Failed lookups are dropped, and a missing name falls back to
                // the code.
                var employees = FilterModel?.EmployeesIds?.Count > 0
                    ? FilterModel.EmployeesIds.Select(VendoDictionaries.GetEmployee)
                    : VendoDictionaries.GetEmployees();

                return _resources ?? (_resources = employees.Where(x => x != null)
                    .Select(y => new
                        SchedulerResource(y.Id, y.Name ?? y.Code)).ToList());
            }
        }

        /// <remarks>
        /// Ustawia SchedulerView na <see cref="SchedulerTimeIntervals.FiveWorkingDays"/>!
        /// </remarks>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public EventsSchedulerVM()
        {
            FiveDaysView();

            Items = new SchedulerDataSource<EventListItemModel, EventSchedulerItemModel>(

                async x =>
                {
                    // Only event kinds allowed by the scheduler's predefined filter are requested,
                    // and x is passed as the startsAfter bound.
                    var kinds = VendoDictionaries.GetDictionaryByType(VendoDictionaryType.EventKind, filters: EventKindsRecordFilters)
                            .Select(d => d.Id)
                            .ToArray();

                    return await (await VendoUnitOfWork.Instance.GetRepository<IEventRepository>()
                        .GetList(new EventsListArgs(startsAfter: x, filter: Filter?.Filter as EventListFilter,
                            eventKinds: kinds))).GetPreparedList();
                },

                x =>
                {
                    // Display dates may differ from the event's own times, which are kept in
                    // RealStart and RealEnd.
                    var (start, end) = GetFakeDates(x.Start, x.End);

                    return new EventSchedulerItemModel
                    {
                        Id = x.Id,
                        Subject = string.Join(" - ", new[] { x.ClientCode, x.Subject }.Where(s => !string.IsNullOrEmpty(s))),
                        RealStart = x.Start,
                        RealEnd = x.End,
                        Start = start,
                        End = end,
                        Number = x.Number,
                        ResourceId = x.OwnerEmployeeId ?? default,
                        EventDescription = x.Description,
                        Color = GetEventColor(x),
                        RealizationState = x.RealizationStateName
                    };
                });
            EnterAction = async x =>
            {
                await VendoEntityUIManager.ShowAsync(TypDanychRekordu.Zdarzenie, x.Id);
            };
            CreateActionWithUIResult = changes =>
            {
                // Applying the changes to a blank item recovers the slot the user picked, and a
                // create-event card opens for that interval.
                var item = new EventSchedulerItemModel();
                changes.TryApply(item);
                return CardManager.ShowCreateEventCardCommand(this, new DateTimeInterval(item.Start, item.End));
            };
            UpdateAction = async (item, changes) =>
            {
                // Only events in realization can be moved. Any other state throws before a change
                // is applied or sent.
                if (item.RealizationState != EventRealizationState.InRealization)
                    throw new OperationCanceledException();

                // Reloads stay suspended until the next load completes, at which point
                // Items_ItemsLoadedAsync clears the flag.
                Items.ReloadSuspended = true;

                var timeChanged = false;
                var realDataChanged = false;

                var changedStart = (DateTime?)CollectionHelper.TryGetValueDefault(changes.Properties, "Start",
                    (object)null);

                // If the change carries no new Start, or the same Start, it is treated as an edit
                // of the end rather than a move.
                if (changedStart == null || changedStart == item.Start)
                    realDataChanged = true;
                else
                    timeChanged = true;

                changes.TryApply(item);

                var dto = new ZdarzenieAktualizacjaDTO { ID = item.Id };

                if (timeChanged)
                {
                    dto.DataCzasRozpoczecia = item.Start;
                    // A move keeps the real duration. For example, an event at 10:00-10:10 dropped
                    // at 14:30 is saved as 14:30-14:40.
                    dto.DataCzasZakonczenia = item.Start + (item.RealEnd - item.RealStart);
                }
                else if (realDataChanged)
                {
                    // Otherwise the real start is kept and the end comes from the applied change.
                    dto.DataCzasRozpoczecia = item.RealStart;
                    dto.DataCzasZakonczenia = item.End;
                }

                await Task.Run(() => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Aktualizuj(dto));

                // The item is updated locally with the saved times and fresh display dates, so it
                // can be shown without waiting for a reload.
                var (start, end) = GetFakeDates(dto.DataCzasRozpoczecia!.Value, dto.DataCzasZakonczenia!.Value);
                item.RealStart = dto.DataCzasRozpoczecia!.Value;
                item.RealEnd = dto.DataCzasZakonczenia!.Value;
                item.Start = start;
                item.End = end;

                // Removing the handler before adding it keeps at most one subscription, even when
                // several updates happen in a row.
                Items.ItemsLoadedAsync -= Items_ItemsLoadedAsync;
                Items.ItemsLoadedAsync += Items_ItemsLoadedAsync;

                VendoTaskManager.Run(async () =>
                {
                    // Reads the event back in the background. If the stored start and finish match
                    // what was sent, the view is left alone; otherwise it is refreshed on the UI
                    // thread.
                    var evt = VendoUnitOfWork.Instance.GetRepository<IEventRepository>().Get(item.Id);

                    if (evt != null &&
                        evt.Start == item.RealStart &&
                        evt.Finish == item.RealEnd)
                        return;

                    VendoUIManager.Post(this, () =>
                    {
                        Refresh();
                        UIManager.Refresh(this);
                    });
                });
            };
        }

        /// <remarks>NetTranslations:IGNORE</remarks>
        private UIColor GetEventColor(EventListItemModel item)
        {
            // The checks run in order, so the first match wins: finished is green, cancelled is
            // light grey, a fixed hour is yellow, a passed deadline is red, and anything else is
            // blue.
            if (item.RealizationStateName == EventRealizationState.Finished)
                return AppColors.Green;
            if (item.RealizationStateName == EventRealizationState.Cancelled)
                return AppColors.LighterGrey;

            if (item.AtSpecifiedHour == true)
                return UIColors.Yellow;

            if (item.Deadline < DateTime.Now)
                return UIColors.Red;

            return AppColors.Blue;
        }

        private void Items_ItemsLoadedAsync(object sender, EventArgs e)
        {
            // Runs once, after the first load that follows an update, to resume reloads and
            // unsubscribe.
            Items.ReloadSuspended = false;
            Items.ItemsLoadedAsync -= Items_ItemsLoadedAsync;
        }

        public void TryRefresh()
        {
            base.Refresh();
        }

        public bool CanEdit() => VendoPermissionManager.CanEditEvents;

        public async Task InitializeAsync()
        {
            // A filter is created only here, so Resources reads no filter before this call.
            Filter = await EventSchedulerFilterVM.CreateEventsFilterVMForScheduler(this);

            if (Filter != null)
                Refreshed += Filter_FilterApproved;
        }

        private void Filter_FilterApproved(object sender, EventArgs e)
        {
            // Dropping the cache makes Resources rebuild the employee rows from the current filter
            // on its next read.
            _resources = null;
        }

        private (DateTime, DateTime) GetFakeDates(DateTime startDate, DateTime endDate)
        {
            // The slot size follows the day view grid. A grid of 15 minutes or less is doubled, 20
            // becomes 60, and any other size is used as it is.
            var interval = Controls.SchedulerControl.DayViewGridSizeInMinutes;

            if (interval <= 15)
                interval *= 2;
            else if (interval == 20)
                interval = 60;

            // Events longer than one slot keep their real times.
            if ((endDate - startDate).TotalMinutes > interval)
                return (startDate, endDate);

            var start = startDate;
            // Short events snap back to the start of their slot and fill exactly one slot. With
            // 30-minute slots, an event at 10:40-10:50 gives 40 % 30 = 10, so it is shown as
            // 10:30-11:00.
            start = start.AddMinutes(-(start.Minute % interval));
            var end = start.AddMinutes(interval);
            return (start, end);
        }

        [UIIcon(IconProperty = "Icon")]
        internal class EventSchedulerFilterVM : EventsVM.EventsFilterVM
        {
            [Obsolete("Initalize using VendoAsyncClassFactory", true)]
            public EventSchedulerFilterVM()
                : base("EventsSchedulerFilters")
            {
            }

            public static Task<EventSchedulerFilterVM> CreateEventsFilterVMForScheduler(EventsSchedulerVM parentVM)
                => VendoAsyncClassFactory.Create<EventSchedulerFilterVM>();

            /// <summary>
            /// This scheduler's filter does not read the interval or the group-by column.
            /// </summary>
            public override bool FilterIntervalVMCanRead => false;

            public override bool GroupByColumnCanRead => false;
        }
    }
}
