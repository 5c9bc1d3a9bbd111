/*
 * Page that is always available and wraps an EventsSchedulerVM. InitializeAsync creates the
 * scheduler asynchronously through VendoAsyncClassFactory, and the parameterless constructor is an
 * obsolete error, so instances come from that factory too.
 */
using System;
using System.Threading.Tasks;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using Allaren.UI.Controllers;
using Allaren.Framework;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController(typeof(VendoPageController))]
    public class EventsSchedulerPageVM : VendoPageVM, IInitializeAsync
    {
        public override TalteZaPageType PageType => TalteZaPageType.EventsScheduler;
        public override bool Available => true;

        [UILayout(19)]
        [UILabel(false)]
        public EventsSchedulerVM Content { get; private set; }

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public EventsSchedulerPageVM()
        {
        }

        public async Task InitializeAsync()
        {
            Content = await VendoAsyncClassFactory.Create<EventsSchedulerVM>();
        }

        public override string ToString()
        {
            // Before InitializeAsync, Content is null and joins as an empty string, so the caption
            // starts with a space.
            return Content?.Title + " " + base.ToString();
        }
    }
}
