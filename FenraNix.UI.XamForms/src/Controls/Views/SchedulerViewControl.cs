/*
 * Shows a scheduler's items for one interval as a flat list of text cells in time order. Each cell
 * shows the item's time slot and subject, with the caption of its resource as detail. Setting
 * Interval or DataSourceAdapter to a new value, or calling RefreshItems, reloads the list: the
 * adapter is prepared for the interval, then its items are read, sorted and wrapped in rows. A tap
 * raises ItemClicked.
 */
using System;
using System.Linq;
using FenraNix.UI.Adapters;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Views;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
    /// <summary>
    /// The scheduler of the Forms platform (ControlFactory.CreateSchedulerControl, wrapped by BindingSchedulerControl):
    /// the items of the shown interval as one list, a row an item (its time slot, subject and resource), in time order;
    /// a tap on an item clicks it (the scheduler's Enter).
    /// </summary>
    public class SchedulerViewControl : ListView, ISchedulerViewControl, IControlWithRefreshItems
    {
        private DateTimeRangeValue _interval;
        private SchedulerDataSourceAdapter _dataSourceAdapter;

        public event EventHandler<UIItemEventArgs> ItemClicked;
        public event EventHandler<UIItemUpdatedEventArgs> ItemUpdated;
        public event EventHandler<UIItemCreatedEventArgs> ItemCreated;

        public IControlVisualController VisualController { get; }

        public DateTimeRangeValue Interval
        {
            get => _interval;
            set
            {
                if (_interval != value)
                {
                    _interval = value;
                    LoadItems();
                }
            }
        }
        public bool Grouping { get; set; }
        public int DayViewGridSizeInMinutes { get; set; }
        public SchedulerDataSourceAdapter DataSourceAdapter
        {
            get => _dataSourceAdapter;
            set
            {
                if (_dataSourceAdapter != value)
                {
                    _dataSourceAdapter = value;
                    LoadItems();
                }
            }
        }

        public SchedulerViewControl()
        {
            VisualController = new XamFormsControlInfo(this);
            ItemTemplate = new DataTemplate(typeof(TextCell));
            ItemTemplate.SetBinding(TextCell.TextProperty, nameof(Row.Text));
            ItemTemplate.SetBinding(TextCell.DetailProperty, nameof(Row.Detail));
            // ItemsSource holds only Row objects, so the cast holds; the event carries the Item of
            // the row's data item, not the row itself.
            ItemTapped += (s, e) => ItemClicked?.Invoke(this, new UIItemEventArgs(((Row)e.Item).Item.Item));
        }

        public void RefreshItems()
        {
            _dataSourceAdapter?.RefreshItems();
            LoadItems();
        }

        private async void LoadItems()
        {
            var adapter = _dataSourceAdapter;
            var interval = _interval;
            // No adapter, or an interval whose duration is zero or negative, clears the list.
            if (adapter == null || interval.Duration <= TimeSpan.Zero)
            {
                ItemsSource = null;
                return;
            }

            await adapter.PrepareAsync(interval.Start, interval.End);
            // The copies taken before the await are compared with the current values; if either
            // changed meanwhile, a newer load has started and this result is dropped.
            if (adapter != _dataSourceAdapter || interval != _interval)
                return;

            // Items with the same Start are ordered by End. The detail is the caption of the first
            // resource whose Id equals the item's ResourceId, or null when there are no resources
            // or no match.
            ItemsSource = adapter.GetItems(interval.Start, interval.End)
                .OrderBy(x => x.Start).ThenBy(x => x.End)
                .Select(x => new Row(x, adapter.Resources?.FirstOrDefault(r => Equals(r.Id, x.ResourceId))?.Caption))
                .ToList();
        }

        private sealed class Row
        {
            public SchedulerDataItem Item { get; }
            public string Text { get; }
            public string Detail { get; }

            public Row(SchedulerDataItem item, string resource)
            {
                Item = item;
                // The end time omits weekday and date when it falls on the start's calendar day;
                // weekday names follow the current culture.
                Text = $"{item.Start:ddd dd.MM HH:mm}-{item.End.ToString(item.End.Date == item.Start.Date ? "HH:mm" : "ddd dd.MM HH:mm")} {item.Subject}";
                Detail = resource;
            }
        }
    }
}
