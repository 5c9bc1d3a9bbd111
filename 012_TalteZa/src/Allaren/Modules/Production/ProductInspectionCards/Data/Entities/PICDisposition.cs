using System;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A disposition of a product inspection card.
    /// </summary>
    public class PICDisposition
    {
        public int? Id { get; set; }

        public int? CardId { get; set; }

        public string Number { get; set; }

        public DateTime? Date { get; set; }

        public string Description { get; set; }
    }
}
