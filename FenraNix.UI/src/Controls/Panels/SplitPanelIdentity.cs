/*
 * Panels as single bits, without a [Flags] attribute; Panel1 | Panel2 gives 0b11, which has no
 * member name.
 */
namespace FenraNix.UI.Controls.Panels
{
    public enum SplitPanelIdentity
    {
        None = 0b00,
        Panel1 = 0b01,
        Panel2 = 0b10
    }
}
