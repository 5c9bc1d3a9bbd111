using TalteZa.Data;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// The table of <see cref="PICSerialNumber"/> in the profile database.
    /// </summary>
    public class PICSerialNumberTable : VendoTable
    {
        public PICSerialNumberTable() : base("tb_pic_serial_number")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
