/*
 * Ten preset interval choices for filters, from Today to UntilToday, numbered 0 to 9 by
 * declaration order, with UI display metadata.
 */
using FenraNix.UI.Annotations;
using TalteZa.Resources;

namespace TalteZa.UI.Enums
{
    [UIDisplay(typeof(Names))]
    public enum FilterIntervals
    {
        Today,
        Yesterday,
        Tomorrow,
        CurrentWeek,
        PreviousWeek,
        CurrentMonth,
        PreviousMonth,
        CurrentYear,
        LastYear,
        UntilToday
    }
}
