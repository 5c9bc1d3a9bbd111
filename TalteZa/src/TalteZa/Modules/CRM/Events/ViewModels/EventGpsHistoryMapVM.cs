/*
 * Shows a GPS history map for one event, optionally with its client as a second record. Every map
 * point is titled as a work registration. A one-time warning appears when the first loaded data
 * contains no such points.
 */
using TalteZa.Data;
using TalteZa.Modules.Gps.ViewModels;
using Allaren.UI.ViewModels;
using System;
using System.Linq;
using ELMEVEX.UI;
using TalteZa.Resources;
using TalteZa.UI.Models;
using TalteZa.Models.Gps;
using TalteZa.Entities;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    public class EventGpsHistoryMapVM : GpsHistoryMapVM
    {
        public EventGpsHistoryMapVM(int eventId, int? clientId)
            : base(new TIDDTO { DataType = TypDanychRekordu.Zdarzenie, ID = eventId },
                  clientId == null ? null : new TIDDTO { DataType = TypDanychRekordu.Klient, ID = clientId.Value })
        {
            DataBound += EventGpsHistoryMapVM_DataBound;
        }

        protected override GpsHistoryMapItemVM ToGpsHistoryMapPointModel(GpsHistoryItemModel model)
        {
            var result = base.ToGpsHistoryMapPointModel(model);
            result.Title = "Rejestracja pracy";
            return result;
        }

        private void EventGpsHistoryMapVM_DataBound(object sender, EventArgs e)
        {
            // The handler removes itself first, so the "no work registered" check runs only for
            // the first data bind and not on later reloads.
            DataBound -= EventGpsHistoryMapVM_DataBound;
            if (!Elements.Any(x => x is GpsHistoryMapItemVM))
            {
                UIManager.ShowMessage(this, DataStateType.Warning, "Nie zarejestrowano żadnych prac", null);
            }
        }
    }
}
