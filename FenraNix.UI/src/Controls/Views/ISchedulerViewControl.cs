/*
 * Scheduler view fed by a SchedulerDataSourceAdapter, with a DateTimeRangeValue interval, grouping
 * and events for item click, update and creation.
 */
using System;
using FenraNix.UI.Adapters;

namespace FenraNix.UI.Controls.Views
{
    public interface ISchedulerViewControl : IVisualControl
    {
        event EventHandler<UIItemEventArgs> ItemClicked;
        event EventHandler<UIItemUpdatedEventArgs> ItemUpdated;
        event EventHandler<UIItemCreatedEventArgs> ItemCreated;

        DateTimeRangeValue Interval { get; set; }
        bool Grouping { get; set; }
        /// <summary>
        /// The day-view grid size is an int count of minutes, for example 30 for half-hour steps.
        /// </summary>
        int DayViewGridSizeInMinutes { get; set; }
        SchedulerDataSourceAdapter DataSourceAdapter { get; set; }
    }
}
