/*
 * Describes a search bar tied to one text property descriptor. Visitors reach it through Accept.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Design.ViewModels
{
    public class UISearchBarModel : UIViewModel
    {
        // Properties

        public virtual IPropertyDescriptor TextMember { get; set; }

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            return visitor.VisitSearchBarModel(this);
        }
        public override string ToString()
        {
            // Shows the bound member name in brackets, or "null" when none is set, e.g.
            // "SearchBar: [Query]".
            return "SearchBar: [" + (TextMember != null ? TextMember.Name : "null") + "]";
        }
    }
}
