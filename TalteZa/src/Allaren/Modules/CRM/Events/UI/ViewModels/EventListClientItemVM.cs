/*
 * Client-list event row that adds a grouping key taken from the event's start date.
 */
using System.ComponentModel;
using FenraNix.UI.Styles;
using FenraNix.Utils;
using Vendo.UserPanel.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventListClientItemVM : EventListItemVM
    {
        [DisplayName("Grupa")]
        public string Group => Model.Start.Date.ToString("yyyy-MM-dd  dddd");

        public EventListClientItemVM(EventsVM parent, TalteZa.Models.CRM.EventListItemModel model)
            : base(parent, model)
        {
        }
    }
}
