namespace FenraNix.UI.Design.Views
{
    /// <summary>
    /// Actions that a control event runs instead of a command.
    /// </summary>
    internal enum SpecialActionsNames
    {
        None,
        Link,
        ActiveMember,
        ActiveMemberClear
    }
}
