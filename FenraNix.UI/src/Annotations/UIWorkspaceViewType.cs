/*
 * Three workspace view kinds: Default zero, Tabs one, Form two.
 */
namespace FenraNix.UI.Annotations;

public enum UIWorkspaceViewType
{
    Default,
    Tabs,
    Form,
}
