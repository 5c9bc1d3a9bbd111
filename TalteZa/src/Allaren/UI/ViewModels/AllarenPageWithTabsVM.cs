namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A page whose content is one of its tabs (<typeparamref name="TTab"/>): which tab is active, opening a tab, and whether
    /// a tab is available to the user (by default: the page's "Group{tab}CanRead" property, when it has one).
    /// </summary>
    public class AllarenPageWithTabsVM<TTab> : VendoPageVM
        where TTab : struct
    {
        public virtual TTab GetActiveTab() => default;

        public virtual void SetActiveTab(TTab tab)
        {
        }

        public virtual bool IsTabAvailable(TTab tab)
        {
            var canRead = GetType().GetProperty("Group" + tab + "CanRead");
            return canRead?.PropertyType != typeof(bool) || (bool)canRead.GetValue(this);
        }
    }
}
