/*
 * How events are grouped, explicitly numbered 0 to 2.
 */
using FenraNix.UI.Annotations;

namespace TalteZa.Models.CRM
{
    [UIDisplay(typeof(Resources.Names))]
    public enum EventsGroupByColumn
    {
        OwnerName = 0,
        StartDate = 1,
        CreatedAt = 2
    }
}
