/*
 * Six time span kinds, valued 0 to 5, with TimeSpan zero.
 */
namespace FenraNix.UI.Annotations;

public enum UITimeSpanType
{
    TimeSpan,
    Time,
    TimeOfDay,
    MaximumTime,
    MaximumPositive,
    MaximumRange,
}
