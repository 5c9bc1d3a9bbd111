/*
 * A multi-line editor whose font size is 16 on iOS and 14 elsewhere.
 */
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class EditorControl : Editor
    {
        public EditorControl()
        {
            FontSize = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 16 : 14;
        }
    }
}
