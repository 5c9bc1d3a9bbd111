using TalteZa.Data;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// The table of <see cref="TechnologyOperationMaterial"/> in the profile database.
    /// </summary>
    public class TechnologyOperationMaterialTable : VendoTable
    {
        public TechnologyOperationMaterialTable() : base("tb_technology_operation_material")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
