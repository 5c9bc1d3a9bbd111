/*
 * Contract for controls whose items can be refreshed on demand.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithRefreshItems
    {
        void RefreshItems();
    }
}
