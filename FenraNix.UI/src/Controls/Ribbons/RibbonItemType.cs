/*
 * Ribbon item kinds; Static is 0 and so the default.
 */
namespace FenraNix.UI.Controls.Ribbons
{
    public enum RibbonItemType
    {
        Static,
        Button,
        CheckButton
    }
}
