/*
 * Menu command that runs a full synchronization. It stops the chat service, switches the app to
 * offline mode and shows a progress window that runs a synchronize plan built with true. On
 * success it returns to the startup page and shows a success message. On failure it shows the
 * exception and, if the profile is still not synchronized, switches the online/offline mode and
 * returns to the startup page.
 */
using System;
using ELMEVEX.App.Commands;
using ELMEVEX.Data;
using ELMEVEX.UI;
using TalteZa.Data.Integration;
using Allaren.Logic;
using Allaren.Framework;
using TalteZa.Resources;
using Allaren.UI;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie pełnej synchronizacji.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class CompleteSynchronizeCommand : VendoAppCommandBase
    {
        public override Guid GroupId
        {
            get
            {
                return AppCommandGroup.AppMenuGroupId;
            }
        }

        public override object Image
        {
            get
            {
                return AppIcons.Refresh;
            }
        }

        public override string Caption
        {
            get
            {
                return Names.CompleteSynchronize;
            }
        }

        public override IUICommandStatus Status
        {
            get
            {
                // Enabled only when offline work is supported and the current profile is not an
                // example profile.
                return UICommandStatus.CreateStatus(AppContext.IsOfflineSupported && !ProfileManager.Instance.Profile.IsExample);
            }
        }

        public override void Execute()
        {
            // The null-conditional calls make this step do nothing when there is no chat or chat
            // service.
            AppContext.Chat?.ChatService?.Stop();

            AppContext.SetOfflineMode();
            // The plan argument is always true here, while SynchronizeCommand passes true only for
            // profiles that are not yet synchronized.
            VendoUIManager.ShowProgressWindow(
                null,
                VendoSynchronizer.CreateSynchronizePlan(true),
                () =>
                {
                    VendoAppPlatform.Current.NavigateToStartupPage();
                    UIManager.ShowMessage(null, DataStateType.Success, "Pełna synchronizacja zakończona.", null);
                },
                x =>
                {
                    UIManager.ShowException(null, x);
                    // Only a profile left unsynchronized gets its mode switched and the startup
                    // page reloaded; a synchronized profile stays in the offline mode set before
                    // the plan ran.
                    if (!ProfileManager.Instance.Profile.IsSynchronized)
                    {
                        AppContext.SwitchOnlineOffline();
                        VendoAppPlatform.Current.NavigateToStartupPage();
                    }
                },
                true);
        }
    }
}
