/*
 * Declares one parameterless Refresh operation for view models to implement.
 */
namespace Allaren.Modules.Chat.UI.ViewModels
{
    public interface IRefreshableViewModel
    {
        void Refresh();
    }
}
