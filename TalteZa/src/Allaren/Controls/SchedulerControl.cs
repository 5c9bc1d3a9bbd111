namespace Allaren.Controls
{
    /// <summary>
    /// The settings of the schedulers' views.
    /// </summary>
    public static class SchedulerControl
    {
        /// <summary>The size of a time slot of the day view, in minutes.</summary>
        public static int DayViewGridSizeInMinutes { get; set; } = 30;
    }
}
