using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Description shown with an element (UIDescriptionAttribute).
    /// </summary>
    public class UIElementDescription : UIElementDisplay
    {
        public bool UseHtml { get; set; }
    }
}
