/*
 * Holds one scheduler appointment. The appointment keeps the source object it was built from, plus
 * settable copies of its id, resource id, time span, text, progress, icon and colours. A view can
 * read and update these copies without touching the source.
 */
using System;
using FenraNix.Collections;

namespace FenraNix.UI.Adapters
{
    public class SchedulerDataItem
    {
        public object Item { get; }
        public object Id { get; set; }
        public object ResourceId { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public double PercentComplete { get; set; }
        public object Icon { get; set; }
        public UIColor Color { get; set; }
        public UIColor StatusColor { get; set; }

        internal SchedulerDataItem(object item, object id, object resourceId, DateTime start, DateTime end)
        {
            Item = item;
            Id = id;
            ResourceId = resourceId;
            Start = start;
            End = end;
        }

        /// <summary>
        /// Gives start, " - ", end, ": " and then the subject; a null Subject leaves the text after
        /// the colon empty.
        /// </summary>
        public override string ToString() => $"{Start} - {End}: " + Subject;
    }
}
