/*
 * Holds how an element's label is shown: visibility, display text and its format, style and link;
 * Display and Style are created with the label and cannot be replaced.
 */
namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Label of an element (UILabelAttribute).
    /// </summary>
    public class UIElementLabel
    {
        public bool? Show { get; set; }
        public UIElementDisplay Display { get; } = new UIElementDisplay();
        public string DisplayFormat { get; set; }
        public UIElementStyle Style { get; } = new UIElementStyle();
        public UIElementLink Link { get; set; }
        public bool HasDisplay => !Display.IsEmpty;

        public override string ToString() => Display.ToString();
    }
}
