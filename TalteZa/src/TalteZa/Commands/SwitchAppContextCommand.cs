/*
 * Page header command that switches between online and offline mode and shows an icon for the
 * current mode. Execute stops the chat, switches the mode and asks the profile manager to log in
 * again with the current profile. After a successful login it clears settings, reloads the main
 * menu, refreshes itself and goes to the startup page. On failure it forces offline mode,
 * refreshes, goes to the startup page and then shows the error.
 */
using System;
using ELMEVEX.App.Commands;
using ELMEVEX.Data;
using ELMEVEX.UI;
using TalteZa.Resources;
using TalteZa.Data.Settings;
using Allaren.Logic;
using Allaren.Framework;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie przełączenia trybu online/offline.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class SwitchAppContextCommand : AppCommandBase2
    {
        public override Guid GroupId
        {
            get
            {
                return AppCommandGroup.PageHeaderGroupId;
            }
        }

        public override object Image
        {
            get
            {
                return AppContext.IsOnline ? AppIcons.Online : AppIcons.Offline;
            }
        }

        public override IUICommandStatus Status
        {
            get
            {
                // Enabled only when both online and offline modes are supported and the profile is
                // not an example profile.
                return UICommandStatus.CreateStatus(AppContext.IsOfflineSupported && AppContext.IsOnlineSupported && !ProfileManager.Instance.Profile.IsExample);
            }
        }

        public override void Execute()
        {
            AppContext.Chat?.ChatService?.Stop();

            AppContext.SwitchOnlineOffline();
            ProfileManager.Instance.ShowLoginWindow(ProfileManager.Instance.Profile,
                () =>
                {
                    SettingsManager.Clear();
                    Allaren.VendoApp.MainWindow.ReloadMenu();
                    // OnCommandChanged makes Image be read again, so the icon matches the new
                    // mode.
                    OnCommandChanged();
                    VendoAppPlatform.Current.NavigateToStartupPage();
                },
                e =>
                {
                    // A failed login falls back to offline mode whichever way the switch went, and
                    // the exception is shown only after navigation.
                    AppContext.SetOfflineMode();
                    OnCommandChanged();
                    VendoAppPlatform.Current.NavigateToStartupPage();

                    UIManager.ShowException(this, e);
                });
        }
    }
}
