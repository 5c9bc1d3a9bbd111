using System;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// The default shape of a scheduler item; the scheduler mapping's default member names are its properties.
    /// </summary>
    public class SchedulingItem
    {
        public object Id { get; set; }
        public object ResourceId { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public UIColor Color { get; set; }
        public int PercentComplete { get; set; }
    }
}
