/*
 * Makes a round, borderless, textless 50 by 50 button, adding inner padding on Android only.
 */
using ELMEVEX.UI.XamForms.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Common
    {
    public class FloatingActionButtonControl : ButtonControl
        {
        public FloatingActionButtonControl()
            {
            WidthRequest = 50.0;
            HeightRequest = 50.0;
            // A radius of 25 is half the 50 side, so the button draws as a circle; change size and
            // radius together.
            CornerRadius = 25;
            if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Android)
                Padding = new Thickness(13.0);
            BorderWidth = 0.0;
            Text = null;
            }
        }
    }
