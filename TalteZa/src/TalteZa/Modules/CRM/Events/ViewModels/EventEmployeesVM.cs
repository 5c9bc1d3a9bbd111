/*
 * Lists the employees assigned to one event and opens an EventEmployeeVM dialog to edit or add
 * one. Row models resolve the employee name from the dictionary cache, and row VMs expose that
 * name as the display column. After a dialog returns a non-null result, the list upserts the
 * entity through the repository and reloads.
 */
namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using System.Collections.Generic;
    using TalteZa.Modules.CRM.Events.ViewModels;
    using Vendo.Entities;
    using TalteZa.Data;
    using TalteZa.Entities;
    using TalteZa.UI.Controllers;
    using Allaren.UI.ViewModels;
    using ELMEVEX.UI.Attributes;
    using Allaren.Collections.ObjectModel;
    using Allaren.UI;
    using ELMEVEX.UI;

    public class EventEmployeeListItemModel : IEntityContainer<EventEmployee>
    {
        public EventEmployee Model { get; }
        public int Id { get; set; }
        public string Name { get; set; }


        public EventEmployeeListItemModel(EventEmployee model)
        {
            this.Model = model;

            // An entity without an Id gets row Id 0.
            this.Id = model.Id.GetValueOrDefault();
            // The name is empty when no employee is set or when the dictionary has no entry for
            // that id.
            this.Name = model.EmployeeId.HasValue ? (DbDictionaries.GetEmployee(model.EmployeeId.Value)?.Name ?? "") : "";
        }
    }

    public class EventEmployeeListItemVM : ListItemVM
    {
        public EventEmployeeListItemModel Model { get; }

        public override int Id
        {
            get
            {
                return this.Model.Id;
            }
        }

        [UIListColumn(1)]
        [UILayout]
        public override string DisplayName
        {
            get
            {
                return this.Model.Name;
            }
        }


        public EventEmployeeListItemVM(EventEmployeeListItemModel model)
        {
            this.Model = model;
        }
    }

    public class EventEmployeesController : TalteZa.UI.Controllers.ListController
    {
    }

    [UIController(typeof(EventEmployeesController))]
    public class EventEmployeesVM : ListVM
    {
        private int _eventId;
        private int? _eventOwnerEmployeeId;

        public EventEmployeesVM(int eventId, int? eventOwnerEmployeeId) : base(true)
        {
            this._eventId = eventId;
            this._eventOwnerEmployeeId = eventOwnerEmployeeId;

            // The loader ignores the filter argument and always lists every employee of the event.
            this.Items = new ReportSource<EventEmployeeListItemModel, EventEmployeeListItemVM>(
                filter => UnitOfWork.Instance.EventEmployeeRepository.List(eventId),
                v => new EventEmployeeListItemVM(v));

            this.EnterAction = () =>
            {
                // Enter does nothing when no row is focused or the focused item is not an employee
                // row.
                var item = this.FocusedItem as EventEmployeeListItemVM;
                if (item == null)
                {
                    return;
                }

                // The entity is fetched again by event and employee id rather than reusing the
                // row's copy. The focused row must have an EmployeeId, because Value is read
                // directly.
                VendoUIManager.ShowDialog(new EventEmployeeVM(UnitOfWork.Instance.EventEmployeeRepository.GetEmployee(eventId, item.Model.Model.EmployeeId.Value), eventOwnerEmployeeId), callback: (v) =>
                {
                    // A null result leaves the data untouched. Otherwise the edited entity is
                    // saved and the list reloads to show it.
                    if (v == null)
                    {
                        return;
                    }

                    UnitOfWork.Instance.EventEmployeeRepository.Upsert(v.Model);
                    this.Refresh();
                });
            };
        }

        public void AddNew()
        {
            // A new assignment is tied to the stored event id before the dialog opens, and gets
            // the same owner-based permissions as an edit.
            VendoUIManager.ShowDialog(new EventEmployeeVM(new EventEmployee() { EventId = this._eventId }, _eventOwnerEmployeeId), callback: (v) =>
            {
                if (v == null)
                {
                    return;
                }

                UnitOfWork.Instance.EventEmployeeRepository.Upsert(v.Model);
                this.Refresh();
            });
        }
    }
}
