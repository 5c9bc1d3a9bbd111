/*
 * Maps the "/crm/events" link route to card screens: Show opens the Event card for an id, and
 * AddNew opens an event-creation card prefilled with a client and a start and end date.
 */
namespace TalteZa.Modules.CRM.Events
{
    using System;
    using Allaren.Logic;
    using TalteZa.Entities;
    using TalteZa.Modules.Documents.Logic;
    using FenraNix.UI.Design.Views;
    using Vendo.API.DTO.CRM;
    using Allaren.UI;

    [LinkController("/crm/events")]
    public class EventsLinkController : ILinkController
    {
        public void Show(int id)
        {
            CardManager.ShowCard<Event>(id);
        }

        public void AddNew(int? clientId, int? employeeId, DateTime startDate, DateTime endDate)
        {
            CardManager.ShowCreateEventCard(null, clientId, startDate, endDate);
        }
    }
}
