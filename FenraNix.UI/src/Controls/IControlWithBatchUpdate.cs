/*
 * Control contract with paired BeginUpdate and EndUpdate calls.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithBatchUpdate : IControl
    {
        void BeginUpdate();
        void EndUpdate();
    }
}
