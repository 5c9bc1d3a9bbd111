using System;

namespace FenraNix.UI.Screens
{
    /// <summary>
    /// A platform screen that runs a background action with its progress and cancellation, and tells when it is done.
    /// </summary>
    public interface IExecutionPlanProgressScreen
    {
        event EventHandler Completed;

        UIBackgroundAction Action { get; set; }
        UIBackgroundActionResult Result { get; }

        void ShowDialog();
    }
}
