/*
 * Ways to reach a printer; Preview has Browsable(false), so UI that honours that attribute hides
 * it.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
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
