/*
 * Registers the collector window, shown only when the connected API version is at most
 * Version20190703, the profile is not in Trader work mode and the collector setting is enabled.
 */
using ELMEVEX;
using ELMEVEX.App.Windows;
using ELMEVEX.UI;
using Allaren.Framework;
using Allaren.Logic;
using TalteZa;
using Allaren.UI.Windows;
using Allaren.UI.ViewModels;
using TalteZa.Data.Settings;

namespace Allaren.Collector.Windows
{
    [VendoAppWindowExport]
    public class CollectorWindow : VendoAppWindowBase
    {
        #region VendoWindow

        public override string Caption => "Kolektor";
        public override object Image => AppIcons.Collector.Color(AppColors.Green);
        public override float Order => 4;

        public override bool Available => ProfileManager.Instance.Api.ApiVersion <= Data.Integration.VendoApiVersion.Version20190703 &&
            ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Trader &&
            SettingsManager.Current.EnableCollector;

        public override object CreateContent(IAppWindowContainer container)
        {
            // Switches the app context to online mode each time content is created, before the
            // procedure view model is built.
            AppContext.SetOnlineMode();

            return new ViewProcedureVM("mVendo");
        }

        #endregion
    }
}
