using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Link of an element (UILinkAttribute): a constant link, a member holding it or a provider.
    /// </summary>
    public class UIElementLink
    {
        public string Link { get; set; }
        public IPropertyDescriptor LinkMember { get; set; }
        public ILinkProvider LinkProvider { get; set; }

        public bool IsEmpty => string.IsNullOrEmpty(Link) && LinkMember == null && LinkProvider == null;
    }
}
