using FenraNix.UI.Utils;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Base of the resolved model parts that carry a style and a class (the model itself and its properties).
    /// </summary>
    public abstract class UIPrimitive
    {
        // Properties

        public UIElementStyle Style { get; set; }
        internal ClassAttributeValue Class { get; set; }
    }
}
