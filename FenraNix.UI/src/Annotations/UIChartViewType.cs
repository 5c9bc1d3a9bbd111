/*
 * Lists chart view types, from bar and line to pie and point.
 */
namespace FenraNix.UI.Annotations;

public enum UIChartViewType
{
    Default,
    Bar,
    Line,
    Area,
    Pie,
    Doughnut,
    Point,
}
