using ELMEVEX;
using TalteZa.Models.CRM;

namespace Allaren.Modules.CRM.Events.Data.Repositories
{
    /// <summary>
    /// What a list of events is read for: the period the events stand in, the list's filter and the event kinds.
    /// </summary>
    public class EventsListArgs
    {
        public DateTimeInterval? StartsAfter { get; }
        public EventListFilter Filter { get; }
        public int[] EventKinds { get; }

        public EventsListArgs(DateTimeInterval? startsAfter = null, EventListFilter filter = null, int[] eventKinds = null)
        {
            StartsAfter = startsAfter;
            Filter = filter;
            EventKinds = eventKinds;
        }
    }
}
