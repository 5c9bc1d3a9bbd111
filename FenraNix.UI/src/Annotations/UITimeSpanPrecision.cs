/*
 * Four precisions, 0 to 3; Minutes and Seconds alias Minute and Second.
 */
namespace FenraNix.UI.Annotations;

public enum UITimeSpanPrecision
{
    Hour,
    Minute,
    Minutes = Minute,
    Second,
    Seconds = Second,
    Millisecond,
}
