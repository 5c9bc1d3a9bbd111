/*
 * Lists the child events of one event. The rows come from the event repository's
 * GetChildEventsList for the given id, and each row is wrapped in an EventChildListItemVM.
 * Pressing Enter opens the focused event, then refreshes the list.
 */
using FenraNix.UI;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.Modules.CRM.Events.Data.Views;
using Allaren.Modules.CRM.Events.UI.Controllers;
using Allaren.Modules.CRM.Events.UI.Views;
using Allaren.Modules.Health.Data.Entities;
using Allaren.Modules.Health.Limiters;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

[UIController(typeof(EventsInCaseController))]
public class EventChildEventsVM : ListVM
{
    #region UI
    public override bool PersistListSettings => true;
    #endregion

    #region Constructor
    public EventChildEventsVM(int eventId) : base(true)
    {
        // The loader ignores its argument and captures eventId, so every reload queries the same
        // parent event.
        Items = new ReportSource<EventChildListItemModel, EventChildListItemVM>(_ => AllarenUnitOfWork.Instance.GetRepository<IEventRepository>().GetChildEventsList(eventId),
            x => new EventChildListItemVM(x));

        EnterAction = async () =>
        {
            // The refresh happens only after the awaited form returns, so edits made there show up
            // in the list.
            await AllarenEntityUIManager.ShowAsync<Event>(FocusedItemKey);
            TryRefresh(true);
        };
    }
    #endregion
}
