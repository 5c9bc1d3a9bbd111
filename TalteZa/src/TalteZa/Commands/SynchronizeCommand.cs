/*
 * Page header command that synchronizes data. It switches to offline mode and runs a synchronize
 * plan in a progress window. The plan gets true only while the profile is not yet synchronized,
 * which matches the complete synchronization command until the first successful synchronization.
 * On success it returns to the startup page with a message; on failure an unsynchronized profile
 * is put back in online mode before the exception is shown.
 */
using System;
using ELMEVEX.App.Commands;
using ELMEVEX.Data;
using ELMEVEX.UI;
using TalteZa.Resources;
using TalteZa.Data.Integration;
using Allaren.Logic;
using Allaren.Framework;
using Allaren.UI;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie synchronizacji świeżych danych.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class SynchronizeCommand : VendoAppCommandBase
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
                return AppIcons.Synchronize;
            }
        }

        public override IUICommandStatus Status
        {
            get
            {
                return UICommandStatus.CreateStatus(AppContext.IsOfflineSupported && !ProfileManager.Instance.Profile.IsExample);
            }
        }

        public override void Execute()
        {
            // Unlike the complete synchronization command, this one does not stop the chat service
            // first.
            AppContext.SetOfflineMode();
            VendoUIManager.ShowProgressWindow(
                null,
                VendoSynchronizer.CreateSynchronizePlan(!ProfileManager.Instance.Profile.IsSynchronized),
                () =>
                {
                    VendoAppPlatform.Current.NavigateToStartupPage();
                    UIManager.ShowMessage(null, DataStateType.Success, "Synchronizacja zakończona.", null);
                },
                x =>
                {
                    // Online mode is restored only for a profile that is still unsynchronized; a
                    // synchronized profile stays offline after a failed run.
                    if (!ProfileManager.Instance.Profile.IsSynchronized)
                    {
                        AppContext.SetOnlineMode();
                    }

                    UIManager.ShowException(null, x);
                },
                true);
        }
    }
}
