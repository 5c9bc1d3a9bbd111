/*
 * Builds the GPS history view for one event by handing the base class two factories: one for a map
 * view model of the event and optional client, and one for a list view model keyed by record-typed
 * IDs.
 */
using System;
using FenraNix.UI;
using FenraNix.UI.ViewModels;
using FenraNix.Utils;
using Allaren.Modules.Gps.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.Helpers;
using Allaren.UI.ViewModels;
using Vendo.UserPanel.ViewModels;
using Allaren.Modules.Finance.Data.Entities;
using Vendo.API.DTO.Finance;
using Allaren.Modules.Finance.ReceiptCreator.ViewModels;
using Allaren.Modules.Finance.Data.Models;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventGpsHistoryAllVM : GpsHistoryAllVM
    {
        /// <summary>
        /// The list receives the event ID as its first key; the second key is a client DTO only
        /// when clientId has a value, otherwise null is passed.
        /// </summary>
        public EventGpsHistoryAllVM(Int32 eventId, Int32? clientId)
            : base(() => new EventGpsHistoryMapVM(eventId, clientId),
                  () => new GpsHistoryListVM(new API.DTO.TIDDTO { ID = eventId, DataType = API.DTO.TypDanychRekordu.Zdarzenie },
                                             clientId != null ? new API.DTO.TIDDTO { ID = clientId.Value, DataType = API.DTO.TypDanychRekordu.Klient } : null))
        {
        }
    }
}
