/*
 * Registers the "Wyszukiwarka" app window with the search icon at order 0, hidden in warehouseman
 * work mode; every CreateContent call builds a new UniversalSearchVM.
 */
using ELMEVEX.App.Windows;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.UI.Windows;

namespace TalteZa.Modules.UniversalSearch
{
    [VendoAppWindowExport]
    public class UniversalSearchWindow : VendoAppWindowBase
    {
        public override string Caption => "Wyszukiwarka";
        public override object Image => AppIcons.Search;
        public override float Order => 0F;

        public override object CreateContent(IAppWindowContainer container)
        {
            return new UniversalSearchVM();
        }

        public override bool Available => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman;
    }
}
