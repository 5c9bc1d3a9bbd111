/*
 * Settable property bag for a client's document data: id, name, price group, payment form and
 * period, nullable currency id, certification flag, Nip and address parts, with no logic.
 */
using ELMEVEX;

namespace TalteZa.Logic.Models {
  public class ClientDocumentInfo {
    public int ID { get; set; }
    public string Name { get; set; }
    public int PriceGroupID { get; set; }
    public int PaymentFormID { get; set; }
    public int PaymentPeriod { get; set; }
    public int? CurrencyID { get; set; }
    public bool IsCertificated { get; set; }
    public string Nip { get; set; }
    public string Address { get; set; }
    public string AddressCity { get; set; }
    public string AddressPostalCode { get; set; }
  }
}
