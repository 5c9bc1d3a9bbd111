using FenraNix.UI;

namespace Allaren.Utils
{
    /// <summary>A list's date range as its header shows it: the dates the range covers now ("" when there is none).</summary>
    public static class DateTimeRangeExtensions
    {
        public static string GetFriendlyString(this DateTimeRange? range)
        {
            if (range == null)
                return "";
            var (start, end) = range.Value.GetInterval();
            return $"{start:yyyy-MM-dd} - {end:yyyy-MM-dd}";
        }
    }
}
