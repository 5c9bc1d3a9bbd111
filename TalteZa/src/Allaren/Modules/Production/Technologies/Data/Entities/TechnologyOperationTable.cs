using TalteZa.Data;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// The table of <see cref="TechnologyOperation"/> in the profile database.
    /// </summary>
    public class TechnologyOperationTable : VendoTable
    {
        public TechnologyOperationTable() : base("tb_technology_operation")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
