using ELMEVEX.UI.Attributes;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum PrinterCommunicationProtocol
    {
        EscPos
    }
}
