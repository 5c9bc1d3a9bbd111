/*
 * Settable property bag for an article's data on a document line: name, unit, whole-number VAT
 * percent, optional currency and rate, three prices and a discount percent.
 */
namespace TalteZa.Logic.Models {
  public class DocumentPositionArticleInfo {
    public string Name { get; set; }
    public int UnitId { get; set; }
    public int VatRatePercent { get; set; }
    public int? CurrencyId { get; set; }
    public decimal? CurrencyExchange { get; set; }
    public decimal NetBasePrice { get; set; }
    public decimal NetPrice { get; set; }
    public decimal GrossPrice { get; set; }
    public decimal DiscountPercent { get; set; }
  }
}
