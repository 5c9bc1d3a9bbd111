/*
 * Holds a document's net, gross and VAT amounts as decimal properties with no logic.
 */
namespace TalteZa.Printing.EscPos.Nodes
{
    public class DocumentValuesInfo
    {
        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }
        public decimal VatValue { get; set; }
    }
}
