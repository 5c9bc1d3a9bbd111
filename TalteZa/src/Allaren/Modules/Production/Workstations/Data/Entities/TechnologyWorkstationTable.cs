using TalteZa.Data;

namespace Allaren.Modules.Production.Workstations.Data.Entities
{
    /// <summary>
    /// The table of <see cref="TechnologyWorkstation"/> in the profile database.
    /// </summary>
    public class TechnologyWorkstationTable : VendoTable
    {
        public TechnologyWorkstationTable() : base("tb_technology_workstation")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
