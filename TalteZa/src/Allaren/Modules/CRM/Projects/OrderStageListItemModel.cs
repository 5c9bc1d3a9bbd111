using System;
using System.Threading.Tasks;
using Allaren.Modules.CRM.Events.Data.Entities;

namespace Allaren.Modules.CRM.Projects
{
    /// <summary>
    /// A stage of an order's structure (an event of the order) as a row of the stages list (<see cref="OrderStageListItemVM"/>).
    /// </summary>
    public class OrderStageListItemModel
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int? OrdinalNumber { get; set; }
        public string OrdinalNumberPrefix { get; set; }
        public int Depth { get; set; }
        public string Subject { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Descendants { get; set; }

        public Task<Event> GetModel() => Task.Run(() => TalteZa.Data.UnitOfWork.Instance.EventRepository.Get(Id));
    }
}
