using System.ComponentModel;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Names))]
    public enum PrinterInterface
    {
        Bluetooth,
        [Browsable(false)]
        Preview
    }
}
