namespace FenraNix.UI.Annotations;

/// <summary>
/// The layout of the members of a group or a view.
/// </summary>
public enum UILayoutEngineType
{
    Auto,
    Grid,
    GridDefault,
    GridContainers,
    Form,
    FlexForm,
    Stack,
    StackLayout,
    StackPanel,
    WrapHorizontal,
    WrapVertical,
    WrapBoth,
    DockLayout,
    Tabs,
    TabView,
    NavigationTabs,
    Carousel,
    Workspace,
    Widgets,
    Ubuntu,
}
