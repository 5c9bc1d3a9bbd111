/*
 * Contract for controls that can show a print preview.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithPrintPreview
    {
        void ShowPrintPreview();
    }
}
