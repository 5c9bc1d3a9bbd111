/*
 * List row for a product inspection card, holding a flat copy of the card's identifying, quantity,
 * date and standard-hour fields. GetModel loads the full ProductInspectionCard by Id through the
 * IProductInspectionCardRepository of the shared VendoUnitOfWork instance.
 */
using System;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Models
{
    /// <summary>
    /// A product inspection card as the list of cards shows it.
    /// </summary>
    public class ProductInspectionCardItemModel
    {
        /// <summary>
        /// Non-nullable, unlike the entity's Id; it is the key GetModel passes to Get.
        /// </summary>
        public int Id { get; set; }

        public string Number { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int? OrderId { get; set; }

        public string OrderNumber { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? QuantityReceived { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public decimal? StandardMH { get; set; }

        public decimal? StandardMHDone { get; set; }

        public decimal? StandardWH { get; set; }

        public decimal? StandardWHDone { get; set; }

        public Task<ProductInspectionCard> GetModel()
        {
            // Each call queries the repository again; the loaded card is not kept on this row.
            return VendoUnitOfWork.Instance.GetRepository<Repositories.IProductInspectionCardRepository>().Get(Id);
        }
    }
}
