namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of a page (a window's content) of the application (AllarenPageVM is the same class): which page it is,
    /// whether it is available to the user, and its active list.
    /// </summary>
    public class VendoPageVM : VendoBaseVM
    {
        public virtual global::TalteZa.UI.ViewModels.TalteZaPageType PageType => default;

        public virtual bool Available => true;

        /// <summary>The list the page shows now (the active tab's), or null.</summary>
        public virtual ListVM GetActiveList() => null;

        /// <summary>Adds the page's own arguments (its tab, its kind, ...) to the arguments of the page's address.</summary>
        protected virtual void AddAddressArguments(System.Collections.Generic.IDictionary<string, string> arguments)
        {
        }
    }
}
