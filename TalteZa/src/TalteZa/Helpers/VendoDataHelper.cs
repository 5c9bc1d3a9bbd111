/*
 * Formats a DateTime as year-month-day text and drops the time part.
 */
namespace TalteZa.Helpers {
    public static class VendoDataHelper {

        public static string ToDateString(System.DateTime dateTime) {
            return dateTime.ToString("yyyy-MM-dd");
        }
    }
}
