/*
 * Registers the events scheduler as an app window in the CRM group at order 9; opening it creates
 * the scheduler page view model asynchronously.
 */
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;

namespace Allaren.Modules.CRM.Events.UI.Windows
{
    /// <summary>
    /// The events scheduler (<see cref="EventsSchedulerPageVM"/>) in the CRM group of the app's menu.
    /// </summary>
    [VendoAppWindowExport]
    public class EventsSchedulerWindow : VendoAppWindow
    {
        public override string UniqueKey => "EventsScheduler";
        public override string Caption => "Terminarz"._Translate();
        public override object Image => AwesomeIcons.CalendarAlt;
        /// <summary>
        /// Uses the events page's availability, so the scheduler shows and hides together with that
        /// page.
        /// </summary>
        public override bool Available => EventsPageVM.PageAvailable;
        public override VendoAppWindowsGroup Group => CRMWindowsGroup.Instance;
        public override float Order => 9;

        public override async Task<object> CreateContent()
        {
            return await VendoAsyncClassFactory.Create<EventsSchedulerPageVM>();
        }
    }
}
