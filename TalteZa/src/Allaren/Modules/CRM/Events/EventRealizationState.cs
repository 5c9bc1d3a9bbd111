using Vendo.API.DTO.CRM;

namespace Allaren.Modules.CRM.Events
{
    /// <summary>
    /// The realization state of an event, as the API gives it (<see cref="ZdarzenieStanRealizacji"/>).
    /// </summary>
    public enum EventRealizationState
    {
        InRealization = ZdarzenieStanRealizacji.WRealizacji,
        Finished = ZdarzenieStanRealizacji.Wykonane,
        Cancelled = ZdarzenieStanRealizacji.Anulowane
    }
}
