namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    /// <summary>
    /// A view of events in a scheduler (<see cref="EventsSchedulerVM"/>), as its controller reads it.
    /// </summary>
    public interface IEventsListSchedulerVM
    {
        bool CanEdit();

        void TryRefresh();
    }
}
