/*
 * Page header command, drawn as a red stop icon, that stops the current work through WorkManager.
 * It is enabled only while WorkManager reports work in progress. It refreshes its state after its
 * own Execute and whenever WorkManager raises WorkChanged.
 */
using System;
using ELMEVEX.App.Commands;
using ELMEVEX.Drawing;
using ELMEVEX.UI;
using TalteZa.Modules.CRM.Events.Data;
using Allaren.Framework;

namespace TalteZa.Commands
{
    /// <summary>
    /// Polecenie zatrzymania pracy nad zasobem.
    /// </summary>
    [VendoAppWindowCommandExport]
    public class StopWorkCommand : AppCommandBase2
    {
        public StopWorkCommand()
        {
            // Each WorkChanged event posts an OnCommandChanged call through UIManager, so Status
            // is read again when work starts or stops elsewhere.
            WorkManager.WorkChanged += (s, e) => UIManager.Post(this, () => OnCommandChanged());
        }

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
                return new IconWithColor(AppIcons.Stop, AppColors.Red);
            }
        }

        public override IUICommandStatus Status
        {
            get
            {
                return UICommandStatus.CreateStatus(WorkManager.IsWorkingNow);
            }
        }

        public override void Execute()
        {
            WorkManager.StopWork();
            // Refreshes at once after stopping, so the command turns disabled without waiting for
            // the posted WorkChanged refresh.
            OnCommandChanged();
        }
    }
}
