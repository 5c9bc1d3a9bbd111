/*
 * Lists the events of one case and opens the focused event's window on enter. The report source
 * ignores its filter and asks the event repository for the whole list by case id on each load,
 * wrapping every model in a row view model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.Modules.CRM.Events.UI.Controllers;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using Allaren.UI.Attributes;
using Allaren.Framework;
using FenraNix.UI;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController(typeof(EventsInCaseController))]
    public class EventsInCaseVM : ListVM
    {
        public override bool PersistListSettings => true;

        public EventsInCaseVM(int caseId)
            : base(true)
        {
            Items = new ReportSource<EventChildListItemModel, EventChildListItemVM>(
                x => Task.FromResult<IList<EventChildListItemModel>>(
                    VendoUnitOfWork.Instance.GetRepository<IEventRepository>().GetEventInCaseList(caseId)),
                y =>
                {
                    return new EventChildListItemVM(y);
                },
                100,
                null);


            EnterAction = async () =>
            {
                // The list is refreshed after the window closes whether or not anything was saved.
                await VendoEntityUIManager.ShowAsync<Event>(FocusedItemKey);
                TryRefresh(true);
            };
        }
    }
}
