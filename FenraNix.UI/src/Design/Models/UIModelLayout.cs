/*
 * Holds the window's minimum and default size as doubles, label placement, card centering and the
 * layout engine; every value starts at its type default, zero or false.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Window layout of a model (UIWindowLayoutAttribute).
    /// </summary>
    public class UIModelLayout
    {
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool CenterCardView { get; set; }
        public bool LabelsOnTop { get; set; }
        public UILayoutEngineType LayoutType { get; set; }
    }
}
