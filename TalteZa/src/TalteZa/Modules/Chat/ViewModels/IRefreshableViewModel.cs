/*
 * Marks a view model that can be asked to reload itself through Refresh.
 */
namespace TalteZa.Modules.Chat.ViewModels {
    public interface IRefreshableViewModel {
        void Refresh();
    }
}
