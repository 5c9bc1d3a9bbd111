using Allaren.Data.Filters;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.Data.Models
{
    /// <summary>
    /// The filter of the list of works (<see cref="UI.ViewModels.WorksVM"/>): the employee and the period.
    /// </summary>
    public class WorkListFilter : ListFilter
    {
        public int? EmployeeId { get; set; }

        public new DateTimeRange DateRange { get => base.DateRange.GetValueOrDefault(); set => base.DateRange = value; }
    }
}
