/*
 * Tabbed page renderer that adds nothing to the AppCompat base renderer and only passes the
 * context through.
 */
using A = Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamTabbedPageRenderer : TabbedPageRenderer
    {
        public XamTabbedPageRenderer(A.Content.Context context) : base(context)
        {
        }
    }
}
