using TalteZa.Data;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// The table of <see cref="PICMaterialMove"/> in the profile database.
    /// </summary>
    public class PICMaterialMoveTable : VendoTable
    {
        public PICMaterialMoveTable() : base("tb_pic_material_move")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
