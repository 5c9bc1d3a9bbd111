namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The tabbed page under the name the TalteZa half gives it (<see cref="AllarenPageWithTabsVM{TTab}"/>).
    /// </summary>
    public class VendoPageWithTabsVM<TTab> : AllarenPageWithTabsVM<TTab>
        where TTab : struct
    {
    }
}
