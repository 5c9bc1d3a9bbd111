/*
 * Four numeric view kinds, valued 0 to 3, with Default zero.
 */
namespace FenraNix.UI.Annotations;

public enum UINumericViewType
{
    Default,
    SpinEdit,
    TrackBar,
    Rating,
}
