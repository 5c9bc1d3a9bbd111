/*
 * Base for application windows that show an events page. Subclasses only choose EventsListKind,
 * and CreateContent builds an EventsPageVM through the async factory, passing that kind in during
 * initialization. Availability follows EventsPageVM.PageAvailable.
 */
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Data.Settings;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Windows;
using Allaren.UI.Windows.Groups;

namespace Allaren.Modules.CRM.Events.UI.Windows
{
    public abstract class EventsWindowBase : VendoAppWindow
    {
        public abstract EventsListKind EventsListKind { get; }

        public override object Image => AwesomeIcons.CalendarAlt;
        public override bool Available => EventsPageVM.PageAvailable;
        public override VendoAppWindowsGroup Group => CRMWindowsGroup.Instance;
        public override async Task<object> CreateContent()
        {
            // ConfigureAwait(true) resumes on the captured context once creation finishes.
            return await VendoAsyncClassFactory.Create<EventsPageVM>(CreateContentCore).ConfigureAwait(true);
        }
        private void CreateContentCore(EventsPageVM vm)
        {
            vm.SetInitializationParameters(EventsListKind);
        }
    }
}
