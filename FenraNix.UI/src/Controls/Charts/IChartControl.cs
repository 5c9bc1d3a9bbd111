/*
 * Chart control contract: view type, rotation, a data source, and member names choosing series,
 * argument and value from it.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Charts
{
    public interface IChartControl : IVisualControl
    {
        UIChartViewType ViewType { get; set; }
        bool Rotated { get; set; }

        // Mapping
        string SeriesMember { get; set; }
        string ArgumentMember { get; set; }
        string ValueMember { get; set; }

        object DataSource { get; set; }
    }
}
