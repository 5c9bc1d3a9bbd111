/*
 * Realization states of an employee on an event, 0 to 2, each with a Polish Description text.
 */
using System.ComponentModel;

namespace TalteZa.Entities
{
    public enum EventEmployeeRealizationStates
    {
        [Description("W realizacji")]
        InRealization = 0,
        [Description("Wykonane")]
        Executed = 1,
        [Description("Anulowane")]
        Cancelled = 2
    }
}
