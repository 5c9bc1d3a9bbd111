/*
 * Holds one CRM event in the scheduler, keeping the stored RealStart and RealEnd beside the
 * display Start and End, and builds its Description from them.
 */
using System;
using System.Linq;
using Allaren.Collections.ObjectModel;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventSchedulerItemModel : Item
    {
        private string _description;

        public DateTime RealStart { get; set; }

        public DateTime RealEnd { get; set; }

        public string Number { get; set; }

        public string EventDescription { get; set; }

        public override string Description
        {
            // Uses the real times, not the display times; e.g. "09:00-10:30\nCall back", or just
            // "09:00-10:30" when EventDescription is empty. Setting the value throws.
            get { return string.Join("\n", new[] { RealStart.ToString("HH:mm") + "-" + RealEnd.ToString("HH:mm"), EventDescription }.Where(s => !string.IsNullOrEmpty(s))); }
            set => throw new NotSupportedException();
        }

        public EventRealizationState RealizationState { get; set; }
    }
}
