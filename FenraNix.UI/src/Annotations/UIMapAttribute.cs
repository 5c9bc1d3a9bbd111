/*
 * Marks a value for map display, with a flag that asks to show the user's location.
 */
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    public class UIMapAttribute : UIDataTypeAttribute
    {
        #region Properties

        public bool ShowUserLocation { get; set; }

        #endregion
        #region Constructors

        public UIMapAttribute() { }

        #endregion
    }
}
