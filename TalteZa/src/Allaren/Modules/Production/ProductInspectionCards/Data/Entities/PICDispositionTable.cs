using TalteZa.Data;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// The table of <see cref="PICDisposition"/> in the profile database.
    /// </summary>
    public class PICDispositionTable : VendoTable
    {
        public PICDispositionTable() : base("tb_pic_disposition")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
