/*
 * Registers the "Aktywność" app window (history icon, order 2) for every work mode except
 * warehouseman; its content is a new UserActivitiesVM.
 */
using ELMEVEX.App.Windows;
using Allaren.Framework;
using TalteZa.Modules.UserActivities.ViewModels;
using Allaren.Logic;
using Allaren.UI.Windows;

namespace TalteZa.Modules.UserActivities
{
    [VendoAppWindowExport]
    public class UserActivitiesWindow : VendoAppWindowBase
    {
        public override string Caption => "Aktywność";
        public override object Image => AppIcons.History;
        public override float Order => 2F;

        public override bool Available
        {
            get
            {
                // Reading Current creates the manager and its event subscriptions, so activity
                // tracking starts as soon as availability is first checked, even before the window
                // is opened.
                var _ = UserActivitiesManager.Current;

                return ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman;
            }
        }

        public override object CreateContent(IAppWindowContainer container)
        {
            return new UserActivitiesVM();
        }
    }
}
