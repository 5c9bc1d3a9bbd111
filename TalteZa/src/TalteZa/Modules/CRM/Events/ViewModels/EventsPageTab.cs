/*
 * Tabs of the events page; Mine is 0 and therefore the default value.
 */
namespace TalteZa.Modules.CRM.Events.ViewModels
{
    public enum EventsPageTab
    {
        Mine,
        Commisioned,
        Priorities,
    }
}
