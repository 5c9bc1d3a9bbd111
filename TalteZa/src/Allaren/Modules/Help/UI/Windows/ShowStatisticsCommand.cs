/*
 * Adds an always available Statistics entry to the app menu group, which opens the statistics view
 * model as a dialog when run.
 */
using ELMEVEX;
using ELMEVEX.App.Commands;
using ELMEVEX.UI;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.Modules.Help.UI.ViewModels;
using Allaren.UI;

namespace Allaren.Modules.Help.UI.Windows
{
    [VendoAppWindowCommandExport]
    public class ShowStatisticsCommand : VendoAppCommandBase
    {
        public override System.Guid GroupId => AppCommandGroup.AppMenuGroupId;

        public override object Image => AppIcons.ChartLine;
       
        /// <summary>
        /// Returns the available status with no condition.
        /// </summary>
        public override IUICommandStatus Status => UICommandStatus.AvailableStatus;

        public override string Caption => "Statystyki";

        public override void Execute()
        {
            VendoUIManager.ShowDialog(new StatisticsVM());
        }
    }
}
