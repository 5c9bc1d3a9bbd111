/*
 * Gives a filter a settable date-time range of type FilterDateTimeRange.
 */
using TalteZa.UI.ViewModels;

namespace Allaren.UI.ViewModels {
    public interface IFilterWithDateTimeRange {
        FilterDateTimeRange DateTimeRange { get; set; }
    }
}
