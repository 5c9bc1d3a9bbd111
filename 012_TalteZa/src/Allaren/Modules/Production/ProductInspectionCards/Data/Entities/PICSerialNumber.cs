using Vendo.API.DTO;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A serial number of a product of a product inspection card.
    /// </summary>
    public class PICSerialNumber : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public int? CardId { get; set; }

        public int? ArticleId { get; set; }

        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public string SerialNumber { get; set; }

        public decimal? ExpectedQty { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-122));
        }

    }
}
