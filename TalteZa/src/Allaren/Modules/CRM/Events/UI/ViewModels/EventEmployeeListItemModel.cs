/*
 * Wraps an EventEmployee entity as a flat list row. The constructor copies its ids, state and type
 * into properties and resolves the employee's name once, at construction. GetModel hands back the
 * same entity in an already-completed task.
 */
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Events.Data.Entities;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventEmployeeListItemModel : IEntityContainer<EventEmployee>
    {
        private EventEmployee _model;

        public int Id { get; set; }
        public string Name { get; set; }
        public EventEmployeeRealizationStates ERealizationState { get; set; }
        public int EventId { get; set; }
        public string EventNumber { get; set; }
        public int? EmployeeId { get; set; }
        public EventEmployeeTypes EType { get; }

        public EventEmployeeListItemModel(EventEmployee model)
        {
            _model = model;
            // An entity without an Id gives a row Id of 0.
            Id = model.Id ?? 0;
            EventId = model.EventId;
            EmployeeId = model.EmployeeId;
            // Name is an empty string when there is no employee id, or when the lookup returns
            // null or an employee with a null name.
            Name = model.EmployeeId.HasValue
                ? VendoDictionaries.GetEmployee(model.EmployeeId.Value)?.Name ?? ""
                : "";
            ERealizationState = model.ERealizationState;
            EType = model.EType;
        }
        public Task<EventEmployee> GetModel()
        {
            return Task.FromResult(_model);
        }
    }
}
