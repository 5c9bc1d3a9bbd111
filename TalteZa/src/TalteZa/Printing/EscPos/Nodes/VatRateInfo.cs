/*
 * Adds a decimal Rate to the net, gross and VAT amounts inherited from DocumentValuesInfo.
 */
namespace TalteZa.Printing.EscPos.Nodes
{
    public class VatRateInfo : DocumentValuesInfo
    {
        public decimal Rate { get; set; }
    }
}
