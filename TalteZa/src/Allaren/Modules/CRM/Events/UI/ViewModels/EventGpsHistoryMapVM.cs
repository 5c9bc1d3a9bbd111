/*
 * Shows the GPS history map of one event, passing the event and, when given, its client to the
 * base map as typed record ids. Every map point gets the same fixed title, and after the first
 * data binding a message is shown if the elements hold no GPS history point.
 */
using System;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ViewModels;
using FenraNix.Utils;
using Allaren.Modules.CRM.Events.Data;
using Allaren.Modules.Gps.Data.Models;
using Allaren.Modules.Gps.UI.ViewModels;
using Allaren.UI.ViewModels;
using Vendo.UserPanel.ViewModels;
using FenraNix.UI;
using Allaren.UI;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventGpsHistoryMapVM : GpsHistoryMapVM
    {
        public EventGpsHistoryMapVM(int eventId, int? clientId)
            : base(new API.DTO.TIDDTO { ID = eventId, DataType = API.DTO.TypDanychRekordu.Zdarzenie },
                  clientId != null ? new API.DTO.TIDDTO { ID = clientId.Value, DataType = API.DTO.TypDanychRekordu.Klient } : null)
        {
            DataBound += EventGpsHistoryMapVM_DataBound;
        }

        protected override GpsHistoryMapItemVM ToGpsHistoryMapPointModel(GpsHistoryItemModel model)
        {
            var baseResult = base.ToGpsHistoryMapPointModel(model);
            // Overrides whatever title the base map set for the point.
            baseResult.Title = "Rejestracja pracy";
            return baseResult;
        }

        private void EventGpsHistoryMapVM_DataBound(object sender, EventArgs e)
        {
            // The handler detaches itself first, so the empty-map check runs for the first data
            // binding only.
            DataBound -= EventGpsHistoryMapVM_DataBound;
            if (!Elements.Any(x => x is GpsHistoryMapItemVM))
                VendoUIManager.ShowMessage(this, DataStateType.Error, "Nie zarejestrowano żadnych prac");
        }
    }
}
