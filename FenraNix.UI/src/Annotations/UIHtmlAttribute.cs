using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    public class UIHtmlAttribute : UIDataTypeAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIHtmlAttribute"/> class.
        /// </summary>
        public UIHtmlAttribute() { }
    }
}
