/*
 * Lists date and time display types, including pickers and relative text.
 */
namespace FenraNix.UI.Annotations;

public enum UIDateTimeType
{
    Default,
    Date,
    DateTime,
    Time,
    ShortDate,
    DateShortDay,
    MonthYear,
    DatePicker,
    DateTimePicker,
    RelativeText,
}
