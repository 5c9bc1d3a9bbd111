/*
 * Shows the events linked to a given event as a list, loaded from the event repository and wrapped
 * one by one in item view models; pressing Enter opens the focused event's card and then refreshes
 * the list.
 */
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Models.CRM;
using Vendo.API.DTO;
using TalteZa.Data;
using Allaren.Collections.ObjectModel;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UIController(typeof(EventsInCaseController))]
    public class EventChildEventsVM : ListVM
    {
        /// <summary>
        /// Lista zdarzeń powiązanych ze zdarzeniemn
        /// </summary>
        public EventChildEventsVM(int eventId)
            :base(true)
        {
            // The loader ignores its argument and queries by the captured eventId each time it
            // runs.
            Items = new ReportSource<EventChildListItemModel, EventChildListItemVM>
                (
                    _ => UnitOfWork.Instance.EventRepository.GetChildEventsList(eventId),
                    x => new EventChildListItemVM(x)
                );

            EnterAction = () =>
            {
                CardManager.ShowCard<Event>(FocusedItemKey, x =>
                {
                    x.WhenNotNull(Refresh);
                });
            };
        }
    }
}
