
namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// A material of a technology as the list of materials shows it.
    /// </summary>
    public class TechnologyOperationMaterialItem
    {
        public int Id { get; set; }

        public string OperationName { get; set; }

        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public string Quantity { get; set; }

        public string WarehouseCode { get; set; }
    }
}
