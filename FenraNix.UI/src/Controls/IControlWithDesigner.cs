/*
 * Contract for controls that can open a designer.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithDesigner
    {
        void ShowDesigner();
    }
}
