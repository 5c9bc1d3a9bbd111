using System;
using FenraNix.UI;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// An item of a scheduler (<see cref="Allaren.UI.ViewModels.SchedulerVM{TItem}"/>): its time slot, the resource (row) it stands in,
    /// its text and colour.
    /// </summary>
    public class Item
    {
        public int Id { get; set; }
        public int ResourceId { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public virtual string Description { get; set; }
        public UIColor Color { get; set; }
    }
}
