/*
 * Adds one parameterless CompleteChanges call on top of the common editor contract.
 */
namespace FenraNix.UI.Controls.Editors
{
    public interface IBufferedEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        void CompleteChanges();
    }
}
