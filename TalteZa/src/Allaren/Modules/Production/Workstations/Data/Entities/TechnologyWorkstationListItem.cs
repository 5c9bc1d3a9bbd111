
namespace Allaren.Modules.Production.Workstations.Data.Entities
{
    /// <summary>
    /// A workstation of a technology's operation as the list of workstations shows it (the lists hand it on as the workstation).
    /// </summary>
    public class TechnologyWorkstationListItem : TechnologyWorkstation
    {
    }
}
