/*
 * Settings for an atomic chart control: the view type, whether it is rotated, and the item member
 * names that supply series, arguments and values.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ChartControlSettings : UIControlSettings
    {
        public UIChartViewType ViewType { get; set; }
        public bool Rotated { get; set; }
        public string SeriesMember { get; set; }
        public string ArgumentMember { get; set; }
        public string ValueMember { get; set; }

        protected internal override bool IsAtomic() => true;
    }
}
