using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Collections.ObjectModel;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A scheduler: the items of the shown period (<see cref="Interval"/>) in their time slots, in the rows of the
    /// <see cref="Resources"/>; what opening, creating and moving an item does is given by the actions.
    /// </summary>
    public abstract class SchedulerVM<TItem> : ListSchedulerBaseVM
        where TItem : Item
    {
        private DateTimeRangeValue _interval;

        [UILayout(10)]
        [UILabel(false)]
        [UIScheduler(ResourcesProperty = nameof(Resources), IntervalProperty = nameof(Interval), EnterCommand = nameof(Enter))]
        public SchedulerDataSource Items { get; protected set; }

        public virtual IList<SchedulerResource> Resources => null;

        /// <summary>The period the scheduler shows.</summary>
        public DateTimeRangeValue Interval
        {
            get => _interval;
            set => SetValue(nameof(Interval), ref _interval, value);
        }

        public string Title { get; set; }

        /// <summary>Opens the item (the scheduler's Enter).</summary>
        public Func<TItem, Task> EnterAction { get; set; }

        [UIBrowsable(false)]
        public Task Enter(TItem item) => EnterAction?.Invoke(item) ?? Task.CompletedTask;

        /// <summary>Creates an item in the slot the user marked (the changes give its start, end and resource).</summary>
        public Func<DataChanges, IUICommandResult> CreateActionWithUIResult { get; set; }

        /// <summary>Saves the item the user moved or resized (the changes give its new values).</summary>
        public Func<TItem, DataChanges, Task> UpdateAction { get; set; }

        /// <summary>Shows the five working days of the current week.</summary>
        public void FiveDaysView()
        {
            var today = DateTime.Today;
            var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            Interval = new DateTimeRangeValue(monday, monday.AddDays(5));
        }

        protected override void RefreshCore()
        {
            Items?.Reload();
        }
    }
}
