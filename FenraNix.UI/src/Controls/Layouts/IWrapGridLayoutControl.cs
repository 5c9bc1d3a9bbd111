/*
 * Wrap layout extended with an int Columns count and a NoMargins switch.
 */
namespace FenraNix.UI.Controls.Layouts
{
    public interface IWrapGridLayoutControl : IWrapLayoutControl
    {
        int Columns { get; set; }
        bool NoMargins { get; set; }
    }
}
