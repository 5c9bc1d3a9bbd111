/*
 * Gives read-only access to an IDockManagerControl.
 */
namespace FenraNix.UI.Controls.Panels
{
    public interface IDockLayoutControl
    {
        IDockManagerControl ManagerControl { get; }
    }
}
