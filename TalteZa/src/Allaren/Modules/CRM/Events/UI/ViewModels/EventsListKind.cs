namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    /// <summary>
    /// Which events a page of events lists: the user's own, the ones the user commissioned, or those by priority.
    /// </summary>
    public enum EventsListKind
    {
        Mine = 0,
        Commisioned = 1,
        Priorities = 2,
    }
}
