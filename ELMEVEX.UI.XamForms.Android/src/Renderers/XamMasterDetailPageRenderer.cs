/*
 * Paints the master-detail container with the theme background color, once, when the renderer is
 * first attached to an element.
 */
using A = Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    class XamMasterDetailPageRenderer : MasterDetailPageRenderer
    {
        public XamMasterDetailPageRenderer(A.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);

            // This skips re-binding, where oldElement is set, and detach, where newElement is
            // null.
            if (oldElement != null || newElement == null)
                return;

            this.SetBackgroundColor(XamFormsTypesConverter.ToColor(UIStyleManager.BackgroundColor).ToAndroid());
        }
    }
}
