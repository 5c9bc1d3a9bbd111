/*
 * Ten list view kinds; Auto, not Default, is the zero value.
 */
namespace FenraNix.UI.Annotations;

public enum UIListViewType
{
    Auto,
    Default,
    Grid,
    List,
    MultilineList,
    CardView,
    FlexList,
    Stacked,
    InlineTable,
    TreeAsMasterDetail,
}
