using TalteZa.Helpers;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The tabbed page under the name the TalteZa half gives it (<see cref="AllarenPageWithTabsVM{TTab}"/>).
    /// The active tab is the page's "Group{tab}" named by its UIGroup ActiveGroupProperty; its list is the property "{tab}".
    /// </summary>
    public class VendoPageWithTabsVM<TTab> : AllarenPageWithTabsVM<TTab>
        where TTab : struct
    {
        public override ListVM GetActiveList() => PageViewModelHelper.GetActiveList(this);

        public override TTab GetActiveTab() => System.Enum.TryParse(PageViewModelHelper.GetActiveTab(this)?.Replace("Group", ""), out TTab tab) ? tab : default;

        public override void SetActiveTab(TTab tab) => PageViewModelHelper.TrySetActiveTab(this, "Group" + tab);
    }
}
