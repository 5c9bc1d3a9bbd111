using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Where a control keeps its layout state (UILayoutStateAttribute).
    /// </summary>
    public class UIControlLayoutState
    {
        public bool UseLayoutState { get; set; } = true;
        public bool UseLayoutStateKeyPrefix { get; set; }
        public string LayoutStateKey { get; set; }
        public IPropertyDescriptor LayoutStateKeyProperty { get; set; }
    }
}
