/*
 * Registers a green-iconed "Raporty" app window at order 11, available only outside warehouseman
 * work mode and only when reports are enabled in the current settings; its content is a new
 * ReportsVM.
 */
using ELMEVEX.App.Windows;
using ELMEVEX.UI;
using Allaren.Framework;
using TalteZa.Data.Settings;
using TalteZa.Modules.Reports;
using Allaren.Logic;
using Allaren.UI.Windows;

namespace TalteZa.Modules.Reports
{
    [VendoAppWindowExport]
    public class ReportsWindow : VendoAppWindowBase
    {
        public override string Caption => "Raporty";
        public override object Image => AppIcons.Report.Color(AppColors.Green);
        public override float Order => 11;

        public override bool Available => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman && SettingsManager.Current.EnableReports;

        public override object CreateContent(IAppWindowContainer container) => new ReportsVM();
    }
}
