/*
 * A navigation page around the given root page, rendered with Material visual.
 */
using FenraNix.UI.XamForms.Controls.Views;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    public class NavigationPageControl : NavigationPage
    {
        public NavigationPageControl(Page root)
            : base(root)
        {
            Visual = VisualMarker.Material;
        }
    }
}
