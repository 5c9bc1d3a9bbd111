/*
 * Wraps a scheduler view control, passing its events and most properties straight through to it.
 * DataSource is the exception: it is stored here, and each change to a different non-null value
 * builds a new SchedulerDataSourceAdapter from Mapping, the data source and ResourcesDataSource.
 * That adapter is then handed to the inner control.
 */
using System;
using FenraNix.UI.Adapters;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Design.Controls;

namespace FenraNix.UI.Controls.BindingWrappers
{
    public class BindingSchedulerControl : ISchedulerViewControl, IControlWithRefreshItems
    {
        private readonly ISchedulerViewControl _scheduler;
        private object _dataSource;

        public event EventHandler<UIItemEventArgs> ItemClicked
        {
            add => _scheduler.ItemClicked += value;
            remove => _scheduler.ItemClicked -= value;
        }
        public event EventHandler<UIItemUpdatedEventArgs> ItemUpdated
        {
            add => _scheduler.ItemUpdated += value;
            remove => _scheduler.ItemUpdated -= value;
        }
        public event EventHandler<UIItemCreatedEventArgs> ItemCreated
        {
            add => _scheduler.ItemCreated += value;
            remove => _scheduler.ItemCreated -= value;
        }
        public IControlVisualController VisualController => _scheduler.VisualController;

        #region ISchedulerControl

        public DateTimeRangeValue Interval
        {
            get => _scheduler.Interval;
            set => _scheduler.Interval = value;
        }
        public bool Grouping
        {
            get => _scheduler.Grouping;
            set => _scheduler.Grouping = value;
        }
        public SchedulerDataSourceAdapter DataSourceAdapter
        {
            get => _scheduler.DataSourceAdapter;
            set => _scheduler.DataSourceAdapter = value;
        }
        public object DataSource
        {
            get => _dataSource;
            set
            {
                // The left side is read before the assignment, so this compares old and new values
                // by reference and stores the new one either way. Mapping and ResourcesDataSource
                // are read only here, so they must be set before DataSource; setting null keeps
                // the current adapter.
                if (_dataSource != (_dataSource = value))
                {
                    if (_dataSource != null)
                        DataSourceAdapter = new SchedulerDataSourceAdapter(Mapping, _dataSource, ResourcesDataSource);
                }
            }
        }
        public object ResourcesDataSource { get; set; }
        public SchedulerControlMapping Mapping { get; set; }

        public int DayViewGridSizeInMinutes
        {
            get => _scheduler.DayViewGridSizeInMinutes;
            set => _scheduler.DayViewGridSizeInMinutes = value;
        }

        #endregion

        /// <summary>
        /// The inner control is not checked for null, and every forwarded member uses it.
        /// </summary>
        public BindingSchedulerControl(ISchedulerViewControl scheduler)
        {
            _scheduler = scheduler;
        }

        public void RefreshItems()
        {
            // Forwards only when the inner control supports refreshing; otherwise nothing happens.
            if (_scheduler is IControlWithRefreshItems refresh)
                refresh.RefreshItems();
        }
    }
}
