/*
 * Lists the view types for a set of buttons.
 */
namespace FenraNix.UI.Annotations;

public enum UIButtonsViewType
{
    Default,
    List,
    IconList,
    Large,
    LargeIcon,
}
