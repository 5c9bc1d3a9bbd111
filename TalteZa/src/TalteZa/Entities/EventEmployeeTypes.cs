/*
 * Roles of an employee on an event, 0 and 1, each with a Polish Description text.
 */
using System.ComponentModel;

namespace TalteZa.Entities
{
    public enum EventEmployeeTypes
    {
        [Description("Do wykonania")]
        ToRealization = 0,
        [Description("Do wiadomości")]
        ToInformation = 1
    }
}
