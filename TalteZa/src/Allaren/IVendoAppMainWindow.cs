using System.Threading.Tasks;

namespace Allaren
{
    /// <summary>
    /// The app's main window as the app's pages and link controllers reach it (<see cref="VendoApp.MainWindow"/>).
    /// </summary>
    public interface IVendoAppMainWindow
    {
        /// <summary>Shows a view model (or a page) in the main window, with the history.</summary>
        void ShowContent(object content);

        /// <summary>Makes the menu again from the app's windows (after a page shortcut was added, edited or deleted).</summary>
        Task ReloadMenu();

        /// <summary>Shows the current view again; with <paramref name="startPage"/> the start page of the menu instead.</summary>
        Task ReloadView(bool startPage);
    }
}
