/*
 * Lists the employees assigned to one event and opens an employee's card when a row is entered.
 * The constructor registers the event with the list lookups, builds a report source that reads the
 * event's employee rows from the repository on each load, and sets the enter action. Entering a
 * row fetches that employee's record for the event and opens its dialog with the owner employee
 * id, the current write right and the event. When the dialog returns a result, the parent event's
 * employees and this list are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.API.DTO;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Event = TalteZa.Entities.Event;
using Allaren.UI.Controllers;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController(typeof(EventEmployeesController))]
    public class EventEmployeesVM : ListVM
    {
        private int _eventId;
        private int? _eventOwnerEmployeeId;
        public EventVM Context { get; }
        public override bool PersistListSettings => true;

        public Func<bool> CanWriteFunc()
        {
            return () =>
            {
                // Writing needs a writable parent event that is not a case; the check runs at each
                // call, so it follows later changes of the event.
                return Context.CanWrite && !Context.Model.IsCase;
            };
        }

        public bool CanWrite => CanWriteFunc()?.Invoke() == true;

        public EventEmployeesVM(EventVM context, int? eventOwnerEmployeeId) : base(true)
        {
            VendoGuard.ArgumentNotNull(context, nameof(context));
            ListLookupManager.Set(API.DTO.TypDanychRekordu.Zdarzenie, context.Model.Id, context.Model.Number);

            Context = context;
            _eventOwnerEmployeeId = eventOwnerEmployeeId;

            // The filter argument is ignored and rows are read by context.Model.Id.Value, so the
            // event must already have an id here.
            Items = new ReportSource<EventEmployeeListItemModel, EventEmployeeListItemVM>(filter =>
                                   VendoUnitOfWork.Instance.GetRepository<IEventEmployeeRepository>().List(context.Model.Id.Value).Select(x => new EventEmployeeListItemModel(x.Model)).ToList(),
                               x =>
                               {
                                   return new EventEmployeeListItemVM(x);
                               });

            EnterAction = async () =>
            {
                // Nothing happens when no row is focused or the focused item is not an employee
                // row.
                if ((FocusedItem as EventEmployeeListItemVM) is { } item)
                {
                    var model = await item.Model.GetModel();
                    var employeeEvent = VendoUnitOfWork.Instance.GetRepository<IEventEmployeeRepository>()
                                                             .GetEmployee(model.EventId, model.EmployeeId.Value);

                    // A null dialog result returns without any refresh; any other result refreshes
                    // the event and the list.
                    if (await VendoUIManager.ShowDialogAsync(await VendoAsyncClassFactory.CreateEntityVM<EventEmployeeVM, EventEmployee>(employeeEvent, async x =>
                    {
                        await Task.Run(() =>
                        {
                            // CanWrite is read once here, so the dialog keeps the right as it
                            // stood when it opened.
                            x.SetInitializationParameters(_eventOwnerEmployeeId, CanWrite, context.Model);
                        });
                    })) == null)
                        return;

                    Context?.RefreshEventEmployes();
                    TryRefresh(true);
                }
            };
        }
    }
}
