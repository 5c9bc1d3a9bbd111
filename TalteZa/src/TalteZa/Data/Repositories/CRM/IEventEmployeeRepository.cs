/*
 * Repository of EventEmployee entities with list items for one event and a lookup of the record
 * that links a given event and employee.
 */
using System.Collections.Generic;
using TalteZa.Entities;
using Allaren.Data.Repositories;
using TalteZa.Modules.CRM.Events.ViewModels;

namespace TalteZa.Data.Repositories.CRM
{
    /// <summary>
    /// Repozytorium pracowników przypisanych do aktywności.
    /// </summary>    
    public interface IEventEmployeeRepository : IRepository<EventEmployee>
    {
        IList<EventEmployeeListItemModel> List(int eventId);

        EventEmployee GetEmployee(int eventId, int employeeId);
    }
}
