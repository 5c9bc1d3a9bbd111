namespace ELMEVEX.App.Mobile
{
    using System;
    using ELMEVEX.App.Commands;
    using ELMEVEX.App.Windows;

    /// <summary>
    /// The main window of the mobile app: its header (title, subtitle, icon), its menu (windows and commands) and the
    /// navigation to a window or a view model.
    /// </summary>
    public interface IAppMainWindow
    {
        string Title { get; set; }
        string SubTitle { get; set; }
        object MenuIcon { get; set; }

        IAppWindowsProvider WindowsProvider { get; }
        IAppCommandProvider CommandProvider { get; }

        bool Navigate(AppWindowIdentity window);
        void ShowView(object model, object controller, Action<bool?> callbackAction);
        bool ShowConfirmation(string message);
    }
}
