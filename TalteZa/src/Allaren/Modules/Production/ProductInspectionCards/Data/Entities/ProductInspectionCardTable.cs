using TalteZa.Data;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// The table of <see cref="ProductInspectionCard"/> in the profile database.
    /// </summary>
    public class ProductInspectionCardTable : VendoTable
    {
        public ProductInspectionCardTable() : base("tb_product_inspection_card")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
