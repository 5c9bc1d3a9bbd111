/*
 * Builds the combined GPS history view for one event by handing the base class two factories: one
 * for a map view of the event and client, and one for a history list filtered by record
 * identifiers.
 */
using Vendo.API.DTO;
using TalteZa.Modules.Gps.ViewModels;
using TalteZa.Entities;
using TalteZa.Models.Gps;
using ELMEVEX.UI;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    public class EventGpsHistoryAllVM : GpsHistoryAllVM
    {       
        public EventGpsHistoryAllVM(int eventId,int? clientId)
            :base(
                  () =>
                  {
                      return new EventGpsHistoryMapVM(eventId, clientId);
                  },
                  () =>
                  {
                      var documentDto = new TIDDTO { DataType = TypDanychRekordu.Zdarzenie, ID = eventId };
                      // With no client, the partner filter is null and the list is filtered by the
                      // event alone.
                      var partnerDto = clientId == null ? null : new TIDDTO { DataType = TypDanychRekordu.Klient, ID = clientId.Value };

                      return new GpsHistoryListVM(documentDto, partnerDto);
                  }
                  )
        {
            
        }
    }
}
