/*
 * Printer communication protocols with implicit values 0 and 1.
 */
using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum PrinterCommunicationProtocol
    {
        EscPos,
        EscPosSunmi
    }
}
