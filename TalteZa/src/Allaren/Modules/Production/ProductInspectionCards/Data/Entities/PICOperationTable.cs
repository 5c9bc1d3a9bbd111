using TalteZa.Data;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// The table of <see cref="PICOperation"/> in the profile database.
    /// </summary>
    public class PICOperationTable : VendoTable
    {
        public PICOperationTable() : base("tb_pic_operation")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
