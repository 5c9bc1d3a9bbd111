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

        /// <summary>The shortcut the page was opened from (its caption and list filter came from it), or null.</summary>
        public int? RelatedApplicationShortcutId { get; set; }

        /// <summary>The caption the page was given besides its own (the shortcut's name it was opened from), or null.</summary>
        public string AdditionalCaption { get; set; }

        /// <summary>The page's own caption besides its type's (the pages fall back to theirs when this is empty).</summary>
        public override string ToString() => AdditionalCaption;

        /// <summary>The list the page shows now (the active tab's), or null.</summary>
        public virtual ListVM GetActiveList() => null;

        /// <summary>The page's address (vendo://page/{PageType}?arguments), which a shortcut opens; null for a page without a type.</summary>
        public virtual string Address
        {
            get
            {
                if (Equals(PageType, default(global::TalteZa.UI.ViewModels.TalteZaPageType)))
                    return null;

                var arguments = new System.Collections.Generic.Dictionary<string, string>();
                AddAddressArguments(arguments);
                var query = string.Join("&", System.Linq.Enumerable.Select(arguments, x => x.Key + "=" + System.Uri.EscapeDataString(x.Value ?? "")));
                return "vendo://page/" + PageType + (query.Length > 0 ? "?" + query : "");
            }
        }

        /// <summary>Adds the page's own arguments (its tab, its kind, ...) to the arguments of the page's address.</summary>
        protected virtual void AddAddressArguments(System.Collections.Generic.IDictionary<string, string> arguments)
        {
        }
    }
}
