using System;

namespace FenraNix.UI.Annotations;

/// <summary>
/// Where a command is shown; a combination of places. Unspecified lets the view choose; None hides the command; System marks the commands of the framework.
/// </summary>
[Flags]
public enum UICommandSection
{
    Unspecified = 0,
    Default = Unspecified,
    Optional = 1 << 0,
    Toolbar = 1 << 1,
    Menu = 1 << 2,
    Context = 1 << 3,
    Dialog = 1 << 4,
    Navigation = 1 << 5,
    NavigationPanel = 1 << 6,
    Status = 1 << 7,
    MainMenu = 1 << 8,
    ApplicationMenu = 1 << 9,
    QuickToolbar = 1 << 10,
    ToolBarPrimary = 1 << 11,
    BottomRightControls = 1 << 12,
    PageHeader = 1 << 13,
    Pages = 1 << 14,
    Node = 1 << 15,
    Container = 1 << 16,
    BarMediumButtons = 1 << 17,
    InPlace = 1 << 18,
    EditorFooter = 1 << 19,
    File = 1 << 20,
    Group = 1 << 21,
    More = 1 << 22,
    Action = 1 << 23,
    Options = 1 << 24,
    View = 1 << 25,
    ContextMenu = Context,
    StatusBar = 1 << 26,
    Primary = ToolBarPrimary,
    System = 1 << 29,

    // Older section names of the app, joined to the places above
    Right = BottomRightControls,
    ListPage = Toolbar,
    DefaultListActions = Toolbar,
    Commands = Toolbar,
    DataCommands = Toolbar,
    Local = Toolbar,
    Details = Toolbar,
    Table = Node,
    Inline = InPlace,
    Edit = EditorFooter,
    Main = MainMenu,
    CommonCommands = Menu,
    GeneralCommands = Menu,
    Repetitional = Optional,
    All = Toolbar | Menu | Context,
    None = 1 << 30,
}
