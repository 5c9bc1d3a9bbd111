using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A view extension attached to an element's control (UIExtensionAttribute).
    /// </summary>
    public class UIElementExtension
    {
        public IUIViewExtension Extension { get; set; }
    }
}
